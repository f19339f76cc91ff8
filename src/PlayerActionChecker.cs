/*
 * Routes the digger's trigger contacts to Player hit methods by the other object's tag, playing a
 * sound first for gas, lava and boss attack places. It also shows the teleport UI while the digger
 * is inside a teleport trigger. Damage routing does nothing until setParentPlayer has been called.
 */
using UnityEngine;

public class PlayerActionChecker : MonoBehaviour 
{
	Player parentPlayer;
	/// <summary>
	/// Tags are compared by string hash code, computed once per instance.
	/// </summary>
	int explosionTag = "explosion".GetHashCode();
	int gasTag = "gas_explosion".GetHashCode();
	int lawaTag = "lawa_explosion".GetHashCode();
	int waterTag = "water_explosion".GetHashCode();
	int stoneTag = "stone".GetHashCode();
	int teleportTag = "teleport".GetHashCode();
	int bossAttackPlaceTag = "boss_attack_place".GetHashCode();

	public void setParentPlayer(Player parPlayer)
	{
		parentPlayer = parPlayer;
	}

	void OnTriggerEnter2D(Collider2D coll)
	{
		if(parentPlayer == null) return;

		int gotTag = coll.gameObject.tag.GetHashCode();
	
		if(gotTag == explosionTag)
		{
			parentPlayer.hitToExplosion();

		}else if(gotTag == stoneTag)
		{
			parentPlayer.hitToStone(coll.gameObject);

		}else if(gotTag == gasTag)
		{
			FactorySound.factory().playGasHit();
			parentPlayer.hitToGas();

		}else if(gotTag == lawaTag)
		{
		    FactorySound.factory().playLawaHit();
		    parentPlayer.hitToLawa();	
			
		}else if(gotTag == waterTag)
		{
			parentPlayer.hitToWater();
			
		}else if(gotTag == bossAttackPlaceTag)
		{
			FactorySound.factory().playFallHit();
			parentPlayer.hitToBossAttackPlace(coll.gameObject);
			
		}
	}

	void OnTriggerStay2D(Collider2D coll)
	{
		int gotTag = coll.gameObject.tag.GetHashCode();
	
		// Teleport visibility needs no parentPlayer, so stay and exit skip that check.
		if(gotTag == teleportTag)
		{
			UIController.updateVisibilityForTeleport(true);
		}
	}
	
	void OnTriggerExit2D(Collider2D coll)
	{
		int gotTag = coll.gameObject.tag.GetHashCode();
	
		if(gotTag == teleportTag)
		{
			UIController.updateVisibilityForTeleport(false);
			
		}
	}
	
}
