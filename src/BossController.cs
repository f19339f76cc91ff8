/*
 * Base class for a boss confined to a cage. Awake caches components and keeps the body kinematic,
 * and Start derives the cage bounds and loads the saved killed flag. restartBoss then resets state
 * and hides the boss until startBoss shows it and makes the body dynamic. While the boss is active
 * and not waiting, customUpdate turns it toward the player and hands control to the subclass's
 * doLogic. Damage runs through hitBoss into hit, and LateUpdate fires the one-time death or win
 * handler. needWaitFor pauses doLogic for a timed interval.
 */
using System;
using UnityEngine;

public abstract class BossController : TORVOROCustomRealTimeRefreshScript {
	protected BossController () {}
	
	/// <summary>
	/// Null until setParentController runs; MamutController calls falling-field methods on it, so
	/// it must be set before those paths run.
	/// </summary>
	protected BossCageController parentCtr;

    public void setParentController(BossCageController bcCtrl)
    {
        this.parentCtr = bcCtrl;
    }

	private GameObject ground;
	/// <summary>
	/// Volatile because needWaitFor clears it from a TORVOROSyncThread callback; while set,
	/// customUpdate skips flipping and doLogic.
	/// </summary>
	protected volatile bool isBossWaiting;
	/// <summary>
	/// Base helpers set Moving, Runing, Jumping, Idle and Dead here, and subclasses branch on it in
	/// doLogic.
	/// </summary>
	protected BossState bossState;
	protected bool isJumping;
	/// <summary>
	/// Set by hit when life reaches zero, or loaded from the save in Start. Once true, customUpdate
	/// and the movement helpers return early, and restartBoss and startBoss only hide the boss.
	/// </summary>
	protected bool isBossDead;
	protected bool isBossActive;
	/// <summary>
	/// Defaults of 10; subclasses may replace them in onAwakeInit, which runs before Start and
	/// restartBoss.
	/// </summary>
	protected float bossMaxLife = 10;
	protected float bossCurrentLife = 10;
		
	protected float bossAttack1Damage =1;
	protected float bossAttack2Damage =1;
	protected float bossAttack3Damage =1;
	/// <summary>
	/// Multiplier applied to incoming damage in hitBoss: 1 leaves it unchanged and 0.5 halves it.
	/// </summary>
	protected float bossShield = 1;

	/// <summary>
	/// Latches that make LateUpdate run doBossDead or doBossWin once; restartBoss clears them.
	/// </summary>
	private bool bossIsAlreadyDead;
	private bool playerIsAlreadyDead;

	protected	Rigidbody2D rigidbody2d;
	protected Player activePlayer;
	protected Transform playerPos;
	public Animator animatorMain;

	/// <summary>
	/// Cage bounds in world units. World y decreases downward, so bossMinY is the top edge (the
	/// larger value) and bossMaxY is the bottom edge.
	/// </summary>
	protected float bossMinX;
	protected float bossMaxX;
	protected float bossMinY;
	protected float bossMaxY;

	float counter = 1;
	private bool facingRight;
	private int layerID;
	private Vector2 destPoint = new Vector2(-100,0);
	protected abstract void onInitBoss();
	protected abstract void onRestartBoss();
	protected abstract void onStartBoss();
	protected abstract void doLogic();
	protected abstract void doBossWin();
	protected abstract void doBossDead();
	protected abstract void setCollisionState(bool isEnabled);

	/// <summary>
	/// The "ground" child and BossPlatform layer feed isOnTheGround. The body stays kinematic so
	/// the boss cannot fall before startBoss. onAwakeInit runs last so subclasses can load stats.
	/// </summary>
	void Awake()
	{
		this.layerID = LayerMask.NameToLayer("BossPlatform");
		this.ground = transform.Find("ground").gameObject;
		this.rigidbody2d = GetComponent<Rigidbody2D>();
		this.rigidbody2d.isKinematic = true;
		this.updateNumberPerSecond = 20;
		this.onAwakeInit();
	}

	virtual protected void onAwakeInit(){}
	void Start()
	{
		this.activePlayer = InGameController.getPlayer();
		this.playerPos = activePlayer.transform;

		Vector2 bossCagePosition = WorldRandomizerUtils.getBossCagePosition();
		Vector2 bossCageSize = WorldRandomizerUtils.getBossCageSize();

		// Grid cell converted to a world position, with the int casts truncating. With a box size
		// of (1,1), a cage at (4,6) of size (10,5) gives minX 4, maxX 14, minY -6 and maxY -11.
		Vector2 newPos = GameWorld.getRecountedFieldPos((int)bossCagePosition.x,(int)bossCagePosition.y);
			this.bossMinX = newPos.x;
			this.bossMinY = newPos.y;
			this.bossMaxX = newPos.x + bossCageSize.x * GC.worldBoxSize.x;
			this.bossMaxY = newPos.y - (bossCageSize.y * GC.worldBoxSize.y);
			TORVOROBaseAbstract.d("Min: " + this.bossMinX + " max: " + this.bossMaxX);

		BossData bData = PlayerController.boss();
		// A boss killed in an earlier session stays dead, and restart and start only hide it.
		this.isBossDead = bData.wasBossKilled;
		this.onInitBoss();
	}
	


	/// <summary>
	/// Restores full life and clears the latches. It places the boss at the start transform facing
	/// left; scale x of -1 must match facingRight false or flipping inverts. The boss is left
	/// kinematic and inactive for startBoss.
	/// </summary>
	public void restartBoss(Transform startPositionTransform)
	{
		if (this.isBossDead) 
		{
			this.setBossAsDead();
			return;
		}

		this.bossCurrentLife = bossMaxLife;
		this.bossState = BossState.BossUnknown;
		this.activePlayer = InGameController.getPlayer();
		this.playerPos = activePlayer.transform;
		this.isJumping = false;
		this.isBossDead = false;
		this.updateNumberPerSecond = 20;
		this.isBossActive = false;

		transform.position = startPositionTransform.position;
		transform.localScale = new Vector3(-1,1,1);
		this.facingRight = false;

		this.destPoint = new Vector2(-999,-999);
		this.rigidbody2d.isKinematic = true;
		this.bossIsAlreadyDead = false;
		this.playerIsAlreadyDead = false;
		this.onRestartBoss();


		// The animator is updated before the object is deactivated.
		animatorMain.SetBool("isDead", isBossDead);
		gameObject.SetActive(false);
	}

	public void startBoss()
	{
		if (this.isBossDead) 
		{
			this.setBossAsDead();
			return;
		}
		// The object is activated before onStartBoss runs. isBossActive is set last, so
		// customUpdate and the movement helpers act only once physics is dynamic.
		gameObject.SetActive(true);
		this.bossState = BossState.BossUnknown;
		this.activePlayer = InGameController.getPlayer();
		this.playerPos = activePlayer.transform;
		this.onStartBoss();
		this.rigidbody2d.isKinematic = false;
		this.rigidbody2d.WakeUp();

		this.isBossActive = true;
	}

	void setBossAsDead()
	{
		gameObject.SetActive(false);
		this.rigidbody2d.isKinematic = false;
		this.bossState = BossState.BossDead;
	}

	/// <summary>
	/// Flips whenever the player's side and the facing disagree; an equal x counts as the right
	/// side.
	/// </summary>
	public override void customUpdate ()
	{
		if (this.isBossDead || this.isBossActive == false) 
		{
			return;
		}

		if (this.isBossWaiting) 
		{
			return;
		}

		bool playerOnRight = this.isPlayerOnRightSide ();

		if (playerOnRight && !facingRight) 
		{
			this.flip ();
		} 
		else if (!playerOnRight && facingRight) 
		{
			this.flip ();
		}
		this.doLogic ();
	}

	/// <summary>
	/// Runs every frame whether or not the boss is active. The death check comes first, so
	/// doBossWin never runs while the boss is dead. Death is also written to the save, collision is
	/// turned off and the body is made dynamic.
	/// </summary>
	void LateUpdate ()
	{	
		if (this.isBossDead) 
		{
			if (bossIsAlreadyDead) 
			{
				return;
			}
			bossIsAlreadyDead = true;
			PlayerController.boss().wasBossKilled = true;
			this.setCollisionState(false);
			this.rigidbody2d.isKinematic = false;
			this.doBossDead ();
			return;
		}

		if (this.activePlayer.isPlayerDead ()) 
		{
			if (playerIsAlreadyDead) 
			{
				return;
			}
			playerIsAlreadyDead = true;
			this.doBossWin();
			return;
		} 
	}

	public float getCounter()
	{
		return this.counter;
	}

	public float getDistanceXToPlayer()
	{
		return Mathf.Abs(playerPos.position.x - transform.position.x);
	}

	public bool getIfPlayerIsFlying()
	{
		return this.activePlayer.isPlayerFlying();
	}

	/// <summary>
	/// Uses the absolute vertical gap, so a flying player below the boss also counts. For example,
	/// boss y 0 and player y -2 give 2, which is at least 1.8, so the result is true.
	/// </summary>
	public bool getIfPlayerIsFlyingHigherThan( float minValue)
	{
		if (this.activePlayer.isPlayerFlying())
		{
			float currentFlyHigher = Mathf.Abs(playerPos.position.y - transform.position.y);
			if (currentFlyHigher >= minValue)
			{
				return true;
			}
		}
		return false;
	}

	public bool isPlayerOnRightSide()
	{
		float playerXPos = playerPos.position.x;
		bool retVal = true;
		if (transform.position.x > playerXPos) 
		{
			retVal = false;
		}
		return retVal;
	}

	public void updateAnimatorSpeed(float value)
	{
		this.animatorMain.SetFloat("speed", value);
	}

	/// <summary>
	/// Zeroes the whole velocity, vertical included, not only the run.
	/// </summary>
	public void stopBoss()
	{
		this.animatorMain.SetFloat("speed",0);
		this.rigidbody2d.velocity = new Vector2(0,0);
	}

	public Animator getBossAnimator()
	{
		return this.animatorMain;
	}

	/// <summary>
	/// Running doubles the force (speed 10 becomes 20) and sets the animator speed to 1 instead of
	/// 0.3. Force is added toward the player on each call. Once |vx| exceeds |maxSpeed|, the
	/// velocity is replaced with ±maxSpeed and a vertical velocity of 0.
	/// </summary>
	public void goToPlayer( float speed, float maxSpeed, bool isRunning)
	{
		if (this.isBossDead || this.isBossActive == false) 
		{
			return;
		}

		bool playerOnRight = this.isPlayerOnRightSide ();

		if (isRunning) 
		{
			speed *= 2;
			this.animatorMain.SetFloat("speed", 1);
			this.bossState = BossState.BossRuning;
		} 
		else 
		{
			this.animatorMain.SetFloat("speed", 0.3f);
			this.bossState = BossState.BossMoving;
		}
		
		if (playerOnRight) 
		{
			rigidbody2d.AddForce (new Vector2 (speed, 0));
		}
		else
		{
			rigidbody2d.AddForce (new Vector2 (-speed, 0));
		}
		
		if (Mathf.Abs (rigidbody2d.velocity.x) > Mathf.Abs(maxSpeed)) 
		{
			if (playerOnRight)
			{
				rigidbody2d.velocity = new Vector2 (maxSpeed, 0f);
			} 
			else
			{
				rigidbody2d.velocity = new Vector2 (-maxSpeed, 0f);
			}
		}
	}
		
		
		/// <summary>
		/// Turns to face the player, then pushes with a fixed force of ±200 only beyond
		/// minDistance. With minDistance 2.5 and distanceToRun 5, a distance of 2 changes nothing,
		/// 4 walks and 6 runs.
		/// </summary>
		public void moveToPlayer( float speed, float minDistance, float distanceToRun)
		{
			if (this.isBossDead || this.isBossActive == false) 
			{
				return;
			}
			
			float playerXPos = playerPos.position.x;
			float currentDistance = Mathf.Abs(playerXPos - transform.position.x);
			bool playerOnRight = true;
			if (transform.position.x > playerXPos) 
			{
				playerOnRight = false;
			}
			
			if (playerOnRight && !facingRight) 
			{
				this.flip ();
			} 
			else if (!playerOnRight && facingRight) 
			{
				this.flip ();
			}
			if (currentDistance > minDistance) 
			{
				if (currentDistance > distanceToRun) 
				{
					this.animatorMain.SetFloat("speed", 1);
					this.bossState = BossState.BossRuning;
				} 
				else 
				{
					this.animatorMain.SetFloat("speed", 0.3f);
					this.bossState = BossState.BossMoving;
				}
				
				if (playerOnRight) 
				{
					go (200f, 0);
				}
				else
				{
					go (-200f, 0);
				}
			}
		}

		public void hitBoss(float damageFromBomb)
		{
		TORVOROBaseAbstract.i ("Boss start damage: " + damageFromBomb );
		// The shield scales the damage before subtraction: 3 damage with shield 0.5 removes 1.5
		// life.
		damageFromBomb *= this.bossShield;
		TORVOROBaseAbstract.i ("Boss damage: " + damageFromBomb );
			if (hit (damageFromBomb)) 
			{
				this.isBossDead = true;
			}
		}

			/// <summary>
			/// Ignored while a jump is active or the linecast finds no platform. stopJump runs one
			/// second later and resets to Idle whether or not the boss has landed.
			/// </summary>
			public void jump( float force)
		{
			if (this.isBossDead || this.isBossActive == false) 
			{
				return;
			}

			if (isJumping || !isOnTheGround()) 
			{
				return;
			}
			this.bossState = BossState.BossJumping;
			isJumping = true;
			rigidbody2d.AddForce(new Vector2(0,force), ForceMode2D.Impulse);
			Invoke ("stopJump", 1);
		}
		
		void stopJump()
		{
			isJumping = false;
			this.bossState = BossState.BossIdle;
		}
		
		void deadBoss()
		{
			this.bossState = BossState.BossDead;
		}

		/// <summary>
		/// Target is clamped to the cage, horizontally and vertically.
		/// </summary>
		public void goToPoint(float x, float y, float speed)
		{
			if (x < this.bossMinX) 
			{
				x = this.bossMinX;
			} 
			else if (x > this.bossMaxX) 
			{
				x = this.bossMaxX;
			}
			
			// The comparisons are inverted for y because bossMinY is the upper bound and bossMaxY
			// the lower.
			if (y > this.bossMinY) 
			{
				y = this.bossMinY;
			}
			else if (y < this.bossMaxY) 
			{
				y = this.bossMaxY;
			}
		
			
			destPoint = new Vector2(x,y);
			// Sets a MoveTo tween and also adds a force equal to the offset from the current
			// position to the clamped target.
			gameObject.MoveTo(destPoint, speed, 0f, EaseType.linear);

			rigidbody2d.AddForce (destPoint - (Vector2)transform.position, ForceMode2D.Force);
		}

		public void go(float x, float y)
		{
			rigidbody2d.AddForce(new Vector2(x,y)); 
		}
		
		/// <summary>
		/// Mirrors the sprite and its children by negating scale x; facingRight must stay in step
		/// with the sign of the scale.
		/// </summary>
		void flip()
		{
			facingRight = !facingRight;

			Vector3 theScale = transform.localScale;
			theScale.x *= -1;
			transform.localScale = theScale;
		}

		/// <summary>
		/// Returns the absolute vertical gap, whereas getPlayerX returns the player's raw x.
		/// </summary>
		public float getPlayerY()
		{
			return Mathf.Abs (this.transform.position.y - playerPos.transform.position.y);
		}

		public float getPlayerX()
		{
			return playerPos.transform.position.x;
		}

		public bool isOnTheGround()
		{
			// True when a BossPlatform-layer collider lies between the boss's pivot and its ground
			// child.
			return Physics2D.Linecast (transform.position, this.ground.transform.position, 1 << this.layerID);    
		}

		public bool isWaiting()
		{
			return this.isBossWaiting;
		}

		/// <summary>
		/// A request made while already waiting is dropped, callback included. The flag is cleared
		/// before finishWaiting runs, so the callback can start a new wait, which is how
		/// MamutController chains waits; a null callback is allowed.
		/// </summary>
		public void needWaitFor(int ms, TORVORODelegateOnFinishTimer finishWaiting)
		{
			if (this.isBossWaiting) 
			{
				return;
			}
			this.isBossWaiting = true;
			TORVOROSyncThread.onPostStart(ms, delegate() 
			{
				this.isBossWaiting = false;
				if (finishWaiting != null) 
				{
					finishWaiting();
				}
			});
		}

		public float getAttack1Damage()
		{
			return this.bossAttack1Damage;
		}
		public float getAttack2Damage()
		{
			return this.bossAttack2Damage;
		}
		public float getAttack3Damage()
		{
			return this.bossAttack3Damage;
		}
	/// <summary>
	/// Plays the hit sound on every call. Life is clamped at 0 and the boss is marked dead. Returns
	/// true when life is at or below zero after this hit.
	/// </summary>
	private bool hit(float hitLife)
	{
		bossCurrentLife -= hitLife;
		FactorySound.factory().playMamutHit();
		if (bossCurrentLife <= 0)
		{
			bossCurrentLife = 0;
			isBossDead = true;
			return true;
		}
		return false;
	}

	public float getCurrentBossLifeValue()
	{
		// Fraction of life remaining, for example 4 of 10 gives 0.4.
		return bossCurrentLife / bossMaxLife;
	}
}
