/*
 * Mammoth boss that loads its stats from a mamutInfo float array and picks one action per doLogic
 * tick from the player's distance and height. Starting 4 s after startBoss, a high-flying player
 * triggers a jump that drops falling fields. Otherwise it attacks when close and runs or walks
 * when farther, holding each attack with needWaitFor until stopAttack returns it to Idle. On a win
 * it resets the falling fields, and both outcomes update the beat-boss goal.
 */
using UnityEngine;

public class MamutController : BossController {
	public GameObject attackPlace1;
	public UnityEngine.PolygonCollider2D mamutColider;
	private bool canFallBlocks;
	public Vector2 speed = new Vector2(10,10);
	public Vector2 maxSpeed = new Vector2(10,10);

	public MamutController(){}
	protected override void onAwakeInit()
	{
		// The indices are max life, three attack damages and shield; a null array keeps the base
		// defaults.
		float[] infos = TORVORO.data().getFArray("mamutInfo");
		if (infos != null) 
		{
			bossMaxLife = infos[0];
			bossAttack1Damage = infos[1];
			bossAttack2Damage = infos[2];
			bossAttack3Damage = infos[3];
			bossShield = infos[4];
		}
	}
		

	protected override void onInitBoss()
	{
		attackPlace1.SetActive(false);
		this.setCollisionState(true);
		FactorySound.factory ().stopMamutRun ();
	}

	protected override void setCollisionState(bool isEnabled)
	{
		this.mamutColider.enabled = isEnabled;
	}


	protected override void onRestartBoss()
	{
		this.bossCurrentLife = bossMaxLife;
		this.setCollisionState(true);
		FactorySound.factory ().stopMamutRun ();
		if (isBossDead) 
		{
			this.bossCurrentLife = 0;
			this.setCollisionState(false);
		}
	}

	protected override void onStartBoss()
	{
		this.canFallBlocks = false;
		FactorySound.factory ().stopMamutRun ();
		// Falling-block attacks become possible 4000 ms after start, set from a background
		// callback.
		TORVOROSyncThread.onPostStart (4000, delegate() 
		{
			this.canFallBlocks = true;
		});
	}

	protected override void doBossDead()
	{
		this.isBossDead = true;
		this.getBossAnimator().SetBool("isDead" ,this.isBossDead);
		this.setCollisionState(false);
		FactorySound.factory ().stopMamutRun ();
		FactorySound.factory ().playMamutDead ();
		PlayerController.get ().callUpdateBeatBossGoal (true);
	}

	protected override void doBossWin()
	{
		FactorySound.factory ().stopMamutRun ();
		this.parentCtr.restartFallingFields ();
		
		PlayerController.get ().callUpdateBeatBossGoal (false);
	}
	protected override void doLogic()
	{
		if (this.bossState == BossState.BossDead) 
		{
			return;
		}

        float playerXDistance = this.getDistanceXToPlayer();
		bool playerIsFlyingHigher1dot8 = this.getIfPlayerIsFlyingHigherThan(1.8f);
		if (this.bossState == BossState.BossRuning || this.bossState == BossState.BossMoving) 
		{
			FactorySound.factory ().playMamutRun ();
		}
		else 
		{
			FactorySound.factory ().stopMamutRun ();
		}
		if (this.canFallBlocks) 
		{
			// && binds tighter than ||: the player must be flying at least 1.8 units away
			// vertically, and the boss must be idle or more than 8 units away horizontally.
			if (playerIsFlyingHigher1dot8 && this.bossState == BossState.BossIdle || 
			    playerIsFlyingHigher1dot8 && playerXDistance > 8) 
			{
				this.stopBoss ();
				this.bossState = BossState.BossAttack2;
				this.getBossAnimator ().SetTrigger ("jump");
				FactorySound.factory ().playMamutJump ();
				attack2 ();
				this.parentCtr.showRandomFallingFields ((int)this.getPlayerX());
				TORVOROSyncThread.onPostStart (500, delegate() 
				{
					this.getBossAnimator ().SetTrigger ("jump");
					FactorySound.factory ().playMamutJump ();
				});

				// Blocks doLogic for 4 s, then stopAttack disables the hitbox and returns the boss
				// to Idle.
				this.needWaitFor (4000, delegate() 
				{
					this.stopAttack ();
				});

				return;
			}
		}


		// A running mammoth keeps charging (see the next check) until within 2.2, then attacks at
		// once and holds for 450 ms.
		if (this.bossState == BossState.BossRuning && playerXDistance < 2.2) 
		{
			this.stopBoss ();
			this.bossState = BossState.BossAttack1;
			attack1 ();
			this.needWaitFor (450, delegate() 
			{
				this.stopAttack ();
			});
			return;
		}
		
		// For example, a distance of 6 starts a run, and the run persists below 5 because of the
		// Runing test.
		if (playerXDistance > 5 || this.bossState == BossState.BossRuning) 
		{
			goToPlayer(speed.y, maxSpeed.y, true);
			return;
		}
		
		if (playerXDistance < 2.6) 
		{
			this.stopBoss ();
			this.bossState = BossState.BossAttack1;
			// Within 2.6 and not running: a 500 ms wind-up, then attack1 and a 1000 ms hold. The
			// nested wait works because the flag is cleared before the callback.
			this.needWaitFor (500, delegate() 
			{
				attack1 ();
				this.needWaitFor (1000, delegate() 
				{
					this.stopAttack ();
				});
			});
			return;
		}
		
		if ( (playerXDistance > 2.5) && (this.bossState != BossState.BossRuning))
		{
			// Covers distances from 2.6 to 5 while not running, by walking.
			goToPlayer(speed.x, maxSpeed.x, false);
			return;
		}
		
	}

	void attack1()
	{
		FactorySound.factory ().stopMamutRun ();
		FactorySound.factory ().playMamutJump ();
		attackPlace1.SetActive(true);
		this.getBossAnimator().SetTrigger("attack1");
	}

	/// <summary>
	/// Enables the same hitbox as attack1 but fires no animation trigger; the caller triggers
	/// "jump" instead.
	/// </summary>
	void attack2()
	{
		FactorySound.factory ().stopMamutRun ();
		FactorySound.factory ().playMamutJump ();
		attackPlace1.SetActive(true);
	}

	private void stopAttack()
	{
		attackPlace1.SetActive(false);
		this.bossState = BossState.BossIdle;
	}
}
