using UnityEngine;

public class DevilController : BossController {
	public DevilController (){}

	protected override void setCollisionState(bool isEnabled)
	{}
	protected override void onInitBoss()
	{}
	protected override void onRestartBoss()
	{}
	
	protected override void onStartBoss()
	{}
	
	protected override void doBossDead()
	{}
	
	protected override void doBossWin()
	{}
	
	protected override void doLogic()
	{
		// Unknown or idle with the player farther than 3 units walks toward them; a nearby player
		// more than 3 units higher triggers a jump; otherwise idle switches to attack 1.
		float playerXDistance = this.getDistanceXToPlayer();
		TORVOROBaseAbstract.w ("STATE: " + this.bossState + " DISTANCE: " + playerXDistance);
		if (bossState == BossState.BossUnknown || bossState == BossState.BossIdle) 
		{
			if (playerXDistance > 3) 
			{
				this.moveToPlayer (5, 2.5f,5);
				return;
			}
		}
		
		if (bossState == BossState.BossIdle || bossState == BossState.BossMoving) 
		{
			float playerYDistance = this.getPlayerY();
			if (playerXDistance < 3 && playerYDistance > 3)
			{
				jump(110);
				return;
			}
		}
		
		if (bossState == BossState.BossIdle) 
		{
			this.bossState = BossState.BossAttack1;
		}
	}
}
