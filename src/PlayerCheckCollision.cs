/*
 * Turns the digger's physical collisions into damage: hard landings on fields become fall damage,
 * and boss contacts call the boss hit methods. The Player is found on the parent object on first
 * use. Timers throttle hits: 400 ms for fall damage, 300 ms for continued boss contact.
 */
using UnityEngine;


//check collision for each digger
public class PlayerCheckCollision : MonoBehaviour
{	
	int fieldTag = "field".GetHashCode();
	bool isWaiting = false;
	int bossTag = "boss".GetHashCode();
	int bossFieldTag = "boss_attack_field".GetHashCode();
	Player parentPlayer;
	bool isWaitingBossHit = false;

	void OnCollisionEnter2D(Collision2D coll)
	{
		if(parentPlayer == null){
			parentPlayer = transform.parent.gameObject.GetComponent<Player>();
			if(parentPlayer == null){
				return;
			}
		}

		int gotTag = coll.gameObject.tag.GetHashCode();
	
		if(gotTag == fieldTag)
		{
			if(isWaiting){
				return;
			}

			// Contacts with a vertical relative speed of 0.15 or less are ignored.
			double relVelY = System.Math.Abs(coll.relativeVelocity.y);
			
			if(relVelY <= 0.15){
				return;
			}

			float velMod = Mathf.Abs(Player.playerSpeedY);
			// Only speed above 6.2 counts. For example, playerSpeedY -9 gives 2.8, damage power 2,
			// and damage of 2.8 times getLifeLossValueFor(2).
			checkHitCollition(coll, velMod-6.2f);

		}else if(gotTag == bossTag){
			parentPlayer.hitToBoss(coll.gameObject);
		
		}else if(gotTag == bossFieldTag){
			parentPlayer.hitToBossField(coll.gameObject);

		}
	}

	//this is a hack - for jumping player :(
	void OnCollisionStay2D(Collision2D coll)
	{
		if(isWaitingBossHit){
			return;
		}

		int gotTag = coll.gameObject.tag.GetHashCode();

		if(gotTag == bossTag){
			if(parentPlayer == null){
				parentPlayer = transform.parent.gameObject.GetComponent<Player>();
				if(parentPlayer == null){
					return;
				}
			}
			isWaitingBossHit = true;
			parentPlayer.hitToBoss(coll.gameObject);

			TORVOROSyncThread.onPostStart(300, () => {
				isWaitingBossHit = false;
			});
		}
	}

	void checkHitCollition(Collision2D coll, float velMod)
	{
		int damagePower = (int)velMod;

		if(velMod < 0 || isWaiting) {
			return;
		}

		isWaiting = true;
		// Control stays blocked until the 400 ms timer clears both flags.
		GC.get().blockControllAfterHit = true;

		if(parentPlayer == null){
			parentPlayer = transform.parent.gameObject.GetComponent<Player>();
			if(parentPlayer == null){
				return;
			}
		}

		parentPlayer.hitToGround((velMod * GameData.getLifeLossValueFor(damagePower)));

		TORVOROSyncThread.onPostStart(400, () => {
			isWaiting = false;
			GC.get().blockControllAfterHit = false;
		});
	}
}
