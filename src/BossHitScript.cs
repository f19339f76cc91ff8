/*
 * Turns bullet trigger hits into boss damage from the player's last action and its level, then
 * ignores further bullets for 500 ms.
 */
using UnityEngine;

public class BossHitScript : MonoBehaviour {
	private int bulletTag = "Bullet".GetHashCode();
	private bool isWaiting;
	public BossHitScript(){}
	 
	void OnTriggerEnter2D(Collider2D col)
	{		
		if ( col.tag.GetHashCode() != bulletTag)
		{
			return;
		}
		if (isWaiting) 
		{
			return;
		}
		
		GameIds currentAction = Player.lastUsedAction;
		// The action is consumed so it is read only once.
		Player.lastUsedAction = GameIds.ActionNone;
		// The action id is reduced by 200 before the level and data lookups.
		int actionID = (int)currentAction - 200;
		int level = PlayerController.get().getActionLevelFor((GameIds)actionID);
		ActionData actionData = GameData.getActionById(actionID);
		int damage = GameData.getInt(actionData.actions_boss_hit, level);
		
		isWaiting = true;
		BossCageController.getBossController().hitBoss(damage);
		TORVOROSyncThread.onPostStart(500, delegate() 
		{
			isWaiting = false;
		});
		
	}
}
