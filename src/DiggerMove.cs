/*
 * Drives the digger vehicle: each physics step reads the input axes, pushes the parent
 * Rigidbody2D, clamps its speed and decides between driving and flying. It starts a dig when a
 * stick is pushed past 0.95 toward a diggable cell. A dig turns physics off, awards the cell's
 * contents, tweens the player into the cell over 1/digSpeed seconds, then a delayed stopDigging
 * empties the cell and restores physics. A further 250 ms later it clears isDigging and grants
 * experience and achievements. restartMoving must run first because it calls initPlayer, and
 * Update and FixedUpdate do nothing while playerObj is null. isDigging gates all movement, and
 * historySpeed and historyMove are rebuilt empty whenever a dig ends or movement is reset.
 */
using System;
using UnityEngine;

public class DiggerMove : MonoBehaviour
{
	private int pX;
	private int pY;
	/// <summary>
	/// Copied from the Player component in restartMoving.
	/// </summary>
	private int playerID;
	private bool isFlying;
	private bool isDigging;
	private bool isDriving;
	/// <summary>
	/// Set each physics step by a linecast toward rightChecker, and only while driving. flip
	/// mirrors this transform, so the checker child follows the facing side and the same flag also
	/// gates left digs.
	/// </summary>
	private bool canDigRight;
	/// <summary>
	/// Set from outside through updateIfIsInsideBase; while true, vertical input is zeroed and no
	/// fuel is consumed.
	/// </summary>
	private bool isInsideBase;
	private bool facingRight = true;
	private float changableSpeedX = 60f;
	private float changableSpeedY = 60f;
	/// <summary>
	/// Constant upward force added on every step on top of the input force; public, so it can be
	/// tuned per instance.
	/// </summary>
	public float toAddY = 2.3f;
	private Transform rightChecker;
	private Transform flyStabilizatorChecker;
	private Rigidbody2D playerRigidbody;
	private PlayerBoxChooser boxChooser;
	private PlayerBoxChooser boxChooserRight;
	private PlayerIsFlyingOrDrivingScript drivingFlyingScript;
	private DiggerAnimations digger;
	private Player playerObj;
	/// <summary>
	/// Layer index of "Field"; the linecasts use it as the bit mask 1 &lt;&lt; layerID.
	/// </summary>
	private int layerID;
	/// <summary>
	/// The Field whose dig effect is running, so stopParticleDiggingField can stop it; cleared when
	/// a dig ends.
	/// </summary>
	private Field activeDiggingField;
	/// <summary>
	/// Recent rigidbody velocities, oldest at index 0, capped at 5 entries by movePlayer;
	/// digInDirection reads them to refuse digs while moving fast.
	/// </summary>
	private BetterList<UnityEngine.Vector2> historySpeed = new BetterList<UnityEngine.Vector2>();
	/// <summary>
	/// Raw driving readings; after each trim it holds the previous and the current one, used for
	/// debouncing and for the down-dig check.
	/// </summary>
	private BetterList<bool> historyMove = new BetterList<bool>();
	/// <summary>
	/// Cell type read when a dig starts; the delayed callbacks read it later to unlock puzzles and
	/// achievements.
	/// </summary>
	private MineralType lastMineral = MineralType.MineralEmpty;
	/// <summary>
	/// Millisecond timestamp of the last no-fuel message; -1 means it has not been shown yet.
	/// </summary>
	private long lastTextTime = -1L;

	#region Common Controller
	/// <summary>
	/// Runs once: the playerObj check makes later calls return at once. It caches the parent's
	/// Rigidbody2D and Player and the named children. A missing child makes Find return null, and
	/// the GetComponent call that follows then throws.
	/// </summary>
	private void initPlayer()
	{
		if(this.playerObj != null)
		{
			return;
		}
		this.name = "Digger";
		this.layerID = LayerMask.NameToLayer("Field");
		this.playerRigidbody = base.transform.parent.gameObject.GetComponent<Rigidbody2D>();
		this.playerObj = base.transform.parent.gameObject.GetComponent<Player>();
		base.GetComponent<PlayerActionChecker>().setParentPlayer(this.playerObj);
		this.rightChecker = base.transform.Find("rightChecking");
		this.flyStabilizatorChecker = base.transform.Find("flyStabilizator");
		this.boxChooser = base.transform.Find("boxChooser").GetComponent<PlayerBoxChooser>();
		this.boxChooserRight = base.transform.Find("boxChooserR").GetComponent<PlayerBoxChooser>();
		this.drivingFlyingScript = base.transform.Find("bottom").GetComponent<PlayerIsFlyingOrDrivingScript>();
		this.digger = base.transform.Find("digger").GetComponent<DiggerAnimations>();
		this.digger.updateIsDead(false);
	}

	/// <summary>
	/// While the player is dead the body stays dynamic whatever is passed, so it can keep falling.
	/// In every case velocity is zeroed and both box choosers are toggled. iTween.Stop() stops
	/// running tweens, so callers must start any MoveTo after this call, as the dig methods do.
	/// </summary>
	public void setPlayerPhisicsState(bool enablePhisics)
	{
		if(this.playerObj.isPlayerDead())
		{
			this.playerRigidbody.isKinematic = false;
		}
		else
		{
			this.playerRigidbody.isKinematic = !enablePhisics;
		}
		this.playerRigidbody.velocity = Vector2.zero;
		this.boxChooser.enabled = enablePhisics;
		this.boxChooserRight.enabled = enablePhisics;
		iTween.Stop();
	}

	/// <summary>
	/// Full reset and the entry point that triggers initPlayer. It leaves the vehicle driving,
	/// facing right, with physics off and empty histories.
	/// </summary>
	public void restartMoving()
    {
        // Player input reset  (Control reset)
        DiggerInputManager.input().reset();

        // Initialize player at first
        this.initPlayer();

        // Reset some canals audio
        FactorySound.factory().stopDigging();
        FactorySound.factory().stopEngine();

        // Getting id of our player
        this.playerID = this.playerObj.playerID;

        // Initial machine state
        this.stopParticleDiggingField();
        this.isDriving = true;
        this.isDigging = false;
        this.isFlying = false;
        
        this.canDigRight = false;
        this.isInsideBase = false;

        // flip toggles facingRight itself, so it is only called when the vehicle faces left.
        if (!this.facingRight)
        {
            this.flip();
        }
        this.facingRight = true;

        this.setPlayerPhisicsState(false);

        // Clear the history about speed and driving
        this.historySpeed = new BetterList<Vector2>();
        this.historyMove = new BetterList<bool>();

        // Reset all animations
        this.digger.updateIsDead(false);
        this.digger.updateSleep(false);
        this.digger.updateBools(false, false);
        this.digger.updateSpeed(0f, 0f, 0f, 0f);

        // Player speed for controll
        Player.playerSpeedY = 0f;
    }

	/// <summary>
	/// Like restartMoving, but it keeps the facing and the driving/flying flags, resets the
	/// animator and stops the player's dig particles.
	/// </summary>
	public void stopMoving()
	{
		FactorySound.factory().stopDigging();
		FactorySound.factory().stopEngine();
		DiggerInputManager.input().reset();
		this.stopParticleDiggingField();
		Player.playerSpeedY = 0f;
		this.digger.updateSleep(false);
		this.digger.updateBools(false, false);
		this.digger.updateSpeed(0f, 0f, 0f, 0f);
		this.digger.reset();
		this.historySpeed = new BetterList<Vector2>();
		this.historyMove = new BetterList<bool>();
		this.isDigging = false;
		this.playerObj.stopDiggingFieldParticles();
		this.setPlayerPhisicsState(false);
	}
	#endregion
	#region Function
	private void stopParticleDiggingField()
	{
		if(this.activeDiggingField != null)
		{
			this.activeDiggingField.stopDiggingField();
		}
		this.activeDiggingField = null;
	}
	/// <summary>
	/// Runs per frame. Player.playerSpeedY is zero while digging and tracks the vertical velocity
	/// only while falling. A rising or level body leaves the previous value in place.
	/// </summary>
	private void Update()
	{
		if(this.playerObj == null || !this.playerObj.isReadyToPlay())
		{
			return;
		}
		if(this.playerObj.isPlayerDead())
		{
			this.stopParticleDiggingField();
			Player.playerSpeedY = 0f;
			this.setPlayerPhisicsState(false);
			return;
		}
		this.playerObj.checkPlayerLifes();
		if(this.isDigging)
		{
			Player.playerSpeedY = 0f;
		}
		else
		{
			if(this.playerRigidbody.velocity.y < 0.0)
			{
				Player.playerSpeedY = this.playerRigidbody.velocity.y;
			}
		}
	}
	/// <summary>
	/// Physics step. Movement stops while a dig runs, and the current cell is saved to PlayerPrefs
	/// except in boss mode. -1 in either coordinate skips the save.
	/// </summary>
	private void FixedUpdate()
	{
		if(this.playerObj == null || this.playerObj.isPlayerDead() || !this.playerObj.isReadyToPlay())
		{
			return;
		}
		if(ZalveTixSceneController.mainGameState != ZalveTixStatus.GameRun)
		{
			return;
		}
		if(this.isDigging)
		{
			return;
		}
		this.inputPlayerAndMove();
		// The depth goal gets the current row on every step.
		PlayerController.@get().callUpdateDiggingDeepGoal(this.getPlayerFieldY());
		int playerFieldX = this.getPlayerFieldX();
		int playerFieldY = this.getPlayerFieldY();
		if(playerFieldX != -1 && playerFieldY != -1 && !BossCageController.isBossMode())
		{
			PlayerPrefs.SetInt("p_fX", playerFieldX);
			PlayerPrefs.SetInt("p_fY", playerFieldY);
		}
	}
	private void inputPlayerAndMove()
	{
		// A time scale below 0.1 also covers the achievement toast, which sets Time.timeScale to
		// 0.
		if(Time.timeScale < 0.1 || this.isDigging)
		{
			return;
		}
		if(!TutorialController.@get().allowMoveCamera)
		{
			return;
		}
		float xAxis = DiggerInputManager.input().getXAxis();
		float yAxis = DiggerInputManager.input().getYAxis();
		this.movePlayer(xAxis, yAxis);
		// The stabiliser below only runs when at least one axis is zero.
		if(xAxis != 0f && yAxis != 0f)
		{
			return;
		}
		if(this.isFlying)
		{
			// When flying with no horizontal speed and a Field tile between the player and the
			// flyStabilizator point, a force of 10 pushes against the facing side.
			if(this.playerRigidbody.velocity.x == 0f && Physics2D.Linecast(this.playerObj.transform.position, this.flyStabilizatorChecker.position, 1 << this.layerID))
			{
				if(this.facingRight)
				{
					this.playerRigidbody.AddForce(new Vector2(-10f, 0f));
				}
				else
				{
					this.playerRigidbody.AddForce(new Vector2(10f, 0f));
				}
			}
		}
	}

	private void movePlayer(float x, float y)
	{
		if(this.isInsideBase)
		{
			y = 0f;
		}
		// rawY keeps the raw vertical input. Down thrust is cancelled below when not rising, but
		// checkDigging still needs to see that down was pressed.
		float rawY = y;
		// While not rising, down input is dropped from the thrust, so descent comes from gravity
		// alone.
		if(this.playerRigidbody.velocity.y <= 0.0 && y < 0.0)
		{
			y = 0f;
		}
		// After a hit, input is ignored: no force and no digging. Clamping, flags, sound and fuel
		// still run with zero input.
		if(!GC.@get().blockControllAfterHit)
		{
			// Example: x = 1, y = 0 gives a force of (60, 2.3).
			this.playerRigidbody.AddForce(new Vector2(x * this.changableSpeedX, y * this.changableSpeedY + this.toAddY));
			this.checkSpeedAndFlying(x, y);
			this.checkDigging(x, rawY);
		}
		else
		{
			x = 0f;
			y = 0f;
			rawY = 0f;
			this.checkSpeedAndFlying(x, y);
		}
		this.setFireSoundForFlying(x, y);
		this.updateEngineConsumption(x, y);
		this.historySpeed.Add(this.playerRigidbody.velocity);
		// The 6th sample drops the oldest one, so at most five remain.
		if(this.historySpeed.size > 5)
		{
			this.historySpeed.RemoveAt(0);
		}
		// Only a nonzero x changes the facing; x = 0 keeps the current side.
		if(x > 0f)
		{
			if(!this.facingRight)
			{
				this.flip();
			}
		}
		else
		{
			if(x < 0f && this.facingRight)
			{
				this.flip();
			}
		}
	}
	/// <summary>
	/// Clamps velocity, decides driving or flying, updates canDigRight and feeds the animator.
	/// maxFallSpeed acts as the lower bound for the vertical speed. With no fuel, the drive and fly
	/// caps are halved but the fall cap is not. Example: a drive cap of 4 becomes 2, so a
	/// horizontal speed of 3 is cut to 2.
	/// </summary>
	private void checkSpeedAndFlying(float x, float y)
	{
		float maxDriveSpeed = PlayerController.@get().getMaxDriveSpeed();
		float maxFlySpeed = PlayerController.@get().getMaxFlySpeed();
		float maxFallSpeed = PlayerController.@get().getMaxFallSpeed();
		if(PlayerController.world().activeFuel <= 0.0)
		{
			maxDriveSpeed *= 0.5f;
			maxFlySpeed *= 0.5f;
		}
		float velocityX = this.playerRigidbody.velocity.x;
		float velocityY = this.playerRigidbody.velocity.y;
		if(this.playerRigidbody.velocity.x > maxDriveSpeed)
		{
			velocityX = maxDriveSpeed;
		}
		if(this.playerRigidbody.velocity.x < -maxDriveSpeed)
		{
			velocityX = -maxDriveSpeed;
		}
		if(this.playerRigidbody.velocity.y > maxFlySpeed)
		{
			velocityY = maxFlySpeed;
		}
		if(this.playerRigidbody.velocity.y < maxFallSpeed)
		{
			velocityY = maxFallSpeed;
		}
		this.playerRigidbody.velocity = new Vector2(velocityX, velocityY);
		// Raw ground reading from the bottom sensor; it is stored in the history before any
		// correction.
		this.isDriving = this.drivingFlyingScript.getIsDriving();
		this.historyMove.Add(this.isDriving);

		// Debounce over the two previous raw readings and the current one. If the current reading
		// differs from both, it is inverted. Example: [true, true, false] keeps driving; a second
		// false in a row then takes effect.
		if(this.historyMove.size > 2)
		{
			bool predV = this.historyMove.buffer[1];
			bool prevprevV = this.historyMove.buffer[0];
			if(this.isDriving != predV && this.isDriving != prevprevV)
			{
				this.isDriving = !this.isDriving;
			}
		}
		if(this.isDriving)
		{
			this.isFlying = false;
		}
		else
		{
			this.isFlying = true;
		}
		if(this.historyMove.size > 2)
		{
			this.historyMove.RemoveAt(0);
		}
		// In the air, horizontal speed is dropped in two cases. One is falling faster than 20% of
		// the fall cap with no input at all. The other is climbing above 60% of the fly cap with
		// no horizontal input, which gives a straight climb.
		if(!this.isDriving)
		{
			if(this.playerRigidbody.velocity.y < 0.0)
			{
				if(
					x.Equals(0f) 
					&& y.Equals(0f) 
					&& this.playerRigidbody.velocity.y < 0.2f * PlayerController.@get().getMaxFallSpeed()
				)
				{
					this.playerRigidbody.velocity = new Vector2(0f, this.playerRigidbody.velocity.y);
				}
			}
			else
			{
				if(this.playerRigidbody.velocity.y > 0.0 && x.Equals(0f))
				{
					if(this.playerRigidbody.velocity.y > 0.6f * PlayerController.@get().getMaxFlySpeed())
					{
						this.playerRigidbody.velocity = new Vector2(0f, this.playerRigidbody.velocity.y);
					}
				}
			}
		}
		if(this.isDriving)
		{
			this.canDigRight = Physics2D.Linecast(this.playerObj.transform.position, this.rightChecker.position, 1 << this.layerID);
		}
		else
		{
			this.canDigRight = false;
		}
		if(this.isDigging)
		{
			this.digger.updateSpeed(0f, 0f, 0f, 0f);
		}
		else
		{
			// The animator gets input magnitudes and the clamped velocity, not the rigidbody's
			// values from before clamping.
			this.digger.updateSpeed(Mathf.Abs(x), y, Mathf.Abs(velocityX), velocityY);
		}
		this.digger.updateBools(this.isDigging, this.isFlying);
	}
	/// <summary>
	/// Exactly one consumption call per step outside the base. Flying or driving counts when there
	/// is horizontal input or upward input. Down-only input or no input counts as idle.
	/// </summary>
	private void updateEngineConsumption(float horizontal, float vertical)
	{
		if(this.isInsideBase)
		{
			return;
		}
		if(this.isFlying)
		{
			if(Mathf.Abs(horizontal) > 0f || vertical > 0f)
			{
				PlayerController.@get().updateEngineConsumptionFuelByFlying();
				return;
			}
		}
		else
		{
			if(Mathf.Abs(horizontal) > 0f || vertical > 0f)
			{
				PlayerController.@get().updateEngineConsumptionFuelByDriving();
				return;
			}
		}
		PlayerController.@get().updateEngineConsumptionFuelByIdle();
	}
	/// <summary>
	/// Right wins over left, and down is only tried when |x| is at most 0.95. An x of -1 in
	/// fieldToDig is treated as no target.
	/// </summary>
	private void checkDigging(float x, float y)
	{
		if(this.isFlying || this.isDigging || this.playerObj.isPlayerDead())
		{
			return;
		}
		
		if(this.boxChooser.fieldToDig.x == -1f || this.boxChooser.fieldToDig.y == 1f)
		{
			return;
		}
		
		if(x > 0.95f)
		{
			if(this.digInDirection(DIG_DIRECTION.DIG_RIGHT))
			{
				return;
			}
		}
		else
		{
			if(x < -0.95f)
			{
				if(this.digInDirection(DIG_DIRECTION.DIG_LEFT))
				{
					return;
				}
			}
			else
			{
				if(this.isDriving && y < -0.95f)
				{
					// After checkSpeedAndFlying's trim, index 0 is the previous raw reading and
					// index 1 the current one. Both must be driving, so a down-dig needs two
					// grounded steps in a row.
					if(this.historyMove.size > 1)
					{
						bool lastDriving = this.historyMove.buffer[1];
						bool earlierDriving = this.historyMove.buffer[0];
						if(!lastDriving || !earlierDriving)
						{
							return;
						}
					}
					if(this.digInDirection(DIG_DIRECTION.DIG_DOWN))
					{
						return;
					}
				}
			}
		}
	}
	/// <summary>
	/// Once the history has more than two samples, it refuses a down-dig if any of the three oldest
	/// has y below -2. It refuses a side dig if either of the two oldest has |x| above 1.5. Right
	/// after a reset there is no speed check at all.
	/// </summary>
	private bool digInDirection(DIG_DIRECTION direction)
	{
		if(this.historySpeed.size > 2)
		{
			if(direction == DIG_DIRECTION.DIG_DOWN)
			{
				float speedY1 = this.historySpeed.buffer[0].y;
				float speedY2 = this.historySpeed.buffer[1].y;
				float speedY3 = this.historySpeed.buffer[2].y;
				if(speedY1 < -2f || speedY2 < -2f || speedY3 < -2f)
				{
					return false;
				}
			}
			else
			{
				float speedX1 = Math.Abs(this.historySpeed.buffer[0].x);
				float speedX2 = Math.Abs(this.historySpeed.buffer[1].x);
				if(speedX1 > 1.5f || speedX2 > 1.5f)
				{
					return false;
				}
			}
		}
		if(direction == DIG_DIRECTION.DIG_DOWN)
		{
			return this.digDown((int)this.boxChooser.fieldToDig.x, (int)this.boxChooser.fieldToDig.y);
		}
		// A side dig must match the facing side. The target is one column over and one row up from
		// the chooser's cell. Example: fieldToDig (10, 4) digging right targets (11, 5).
		if(direction == DIG_DIRECTION.DIG_RIGHT && this.facingRight)
		{
			if(!this.canDigRight)
			{
				return false;
			}
			return this.digHorizontal(true, (int)this.boxChooser.fieldToDig.x + 1, (int)this.boxChooser.fieldToDig.y + 1);
		}
		if(direction == DIG_DIRECTION.DIG_LEFT && !this.facingRight)
		{
			if(!this.canDigRight)
			{
				return false;
			}
			return this.digHorizontal(false, (int)this.boxChooser.fieldToDig.x - 1, (int)this.boxChooser.fieldToDig.y + 1);
		}
		return false;
	}
	private void setFireSoundForFlying(float x, float y)
	{
		if(this.isDigging)
		{
			return;
		}
		// Reads the sensor directly, not the debounced isDriving.
		bool isDriving = this.drivingFlyingScript.getIsDriving();
		if(isDriving)
		{
			if(Mathf.Abs(x) > 0.05f && y < 1f)
			{
				FactorySound.factory().playDriving();
			}
			else
			{
				FactorySound.factory().stopDriving();
			}
		}
		else
		{
			// The engine sound plays whenever |y| is above 0.05, since both parts of the condition
			// require that.
			if(Mathf.Abs(y) > 0.05f || Mathf.Abs(x) > 0.05f && Mathf.Abs(y) > 0.05f)
			{
				FactorySound.factory().playEngine();
			}
			else
			{
				FactorySound.factory().stopEngine();
			}
		}
	}
	public bool userIsDigging()
	{
		return this.isDigging;
	}
	/// <summary>
	/// True when flying or when there is any horizontal speed; false before initPlayer has cached
	/// the rigidbody.
	/// </summary>
	public bool isUserFlyingOfMoving()
	{
		if(this.isFlying)
		{
			return true;
		}
		if(this.playerRigidbody == null)
		{
			return false;
		}
		if(Mathf.Abs(this.playerRigidbody.velocity.x) > 0f)
		{
			return true;
		}
		return false;
	}
	private bool userCanDig(MineralType mineralToCheck)
	{
		return GUtils.userCanDig(mineralToCheck);
	}
	/// <summary>
	/// Relies on enum order: everything up to Mineral_30 is a mineral, and Treasure_0..Treasure_14
	/// are treasures. Stats are updated for every type, including Special_Treasure_4 and 5, which
	/// award nothing else here.
	/// </summary>
	private void addIfMineral(MineralType mineralId)
	{
		GC.updateStatsFor(mineralId);
		if(mineralId <= MineralType.Mineral_30)
		{
			PlayerController.@get().playerAddMineral((byte)mineralId);
			PlayerController.@get().callUpdateMineralsFindGoal(1);
			GC.game().updateMineralsNumber();
			return;
		}
		if(mineralId >= MineralType.Mineral_Treasure_0 && mineralId <= MineralType.Mineral_Treasure_14)
		{
			// The value returned for the treasure also feeds the money goal.
			long treasureValue = PlayerController.@get().playerAddSpecial(mineralId);
			PlayerController.@get().callUpdateTreasureFindGoal(1);
			PlayerController.@get().callUpdateMoneyGoal(treasureValue);
			GC.game().updateTreasureNumber();
			return;
		}
		if(mineralId == MineralType.Mineral_Special_Treasure_1)
		{
			PlayerController.@get().playerAddSpecial(mineralId);
			PlayerController.@get().callUpdateDiamondGoal(1);
			return;
		}
		if(mineralId == MineralType.Mineral_Special_Treasure_2)
		{
			PlayerController.@get().playerAddSpecial(mineralId);
			PlayerController.@get().callUpdatePillsGoal(1);
			return;
		}
		if(mineralId == MineralType.Mineral_Special_Treasure_3)
		{
			PlayerController.@get().playerAddSpecial(mineralId);
			PlayerController.@get().callUpdateWoodGoal(1);
			return;
		}
		if(mineralId == MineralType.Mineral_Special_Treasure_4 || mineralId == MineralType.Mineral_Special_Treasure_5)
		{
			return;
		}
		if(mineralId == MineralType.Mineral_Special_Treasure_6)
		{
			PlayerController.@get().playerAddSpecial(mineralId);
			PlayerController.@get().callUpdatePuzzleFindGoal(1);
		}
	}
	/// <summary>
	/// Mirroring the x scale also mirrors child checkers and box choosers.
	/// </summary>
	private void flip()
	{
		this.facingRight = !this.facingRight;
		Vector3 localScale = base.transform.localScale;
		localScale.x *= -1f;
		base.transform.localScale = localScale;
	}
	/// <summary>
	/// Refreshes the eight neighbours. The centre cell is not included, because the caller has
	/// already written it with updateWorld.
	/// </summary>
	private void reloadAround(int fieldX, int fieldY)
	{
		GameWorldHelper.updateActualStatus(fieldX - 1, fieldY - 1);
		GameWorldHelper.updateActualStatus(fieldX, fieldY - 1);
		GameWorldHelper.updateActualStatus(fieldX + 1, fieldY - 1);
		GameWorldHelper.updateActualStatus(fieldX - 1, fieldY + 1);
		GameWorldHelper.updateActualStatus(fieldX, fieldY + 1);
		GameWorldHelper.updateActualStatus(fieldX + 1, fieldY + 1);
		GameWorldHelper.updateActualStatus(fieldX - 1, fieldY);
		GameWorldHelper.updateActualStatus(fieldX + 1, fieldY);
	}

	/// <summary>
	/// The contents are awarded when the dig starts, after the dig-permission and fuel checks, not
	/// when it ends. The cell is marked MineralDigging until stopDigging empties it.
	/// </summary>
	private bool digDown(int fieldX, int fieldY) 
	{	
		this.lastMineral = GameWorldHelper.getWorld(fieldX, fieldY);

		bool isGoldenDrill = false;
		if(PlayerController.@get().getAura(GameIds.ActionGoldenDrill) > 0)
		{
			isGoldenDrill = true;
		}
		
		// We can dig?
		if(!this.userCanDig(this.lastMineral))
		{
			return false;
		}

		// We have some fuel?
		if(PlayerController.world().activeFuel <= 0)
		{
			showCantDigText();
			return false;
		}

		// Getting our active box for dig in chooser
		Field belowField = this.boxChooser.belowField;
		
		// This's our future field with particles and hit animation
		if(belowField == null)
		{
			TORVOROBaseAbstract.e("Something is wrong with digging.... Abort");
			return false;
		}

		this.addIfMineral(this.lastMineral);

		belowField.checkEmiterForActions();
		this.activeDiggingField = belowField;

		GameWorldHelper.updateWorld(MineralType.MineralDigging, fieldX, fieldY);
		if(this.lastMineral == MineralType.MineralWater_0)
        {
			FactorySound.factory().playWaterHit();
			// Water spreads into the cell at fieldY - 1 of the dug cell.
			GUtils.updateFieldWater(fieldX, fieldY - 1);
		}

		reloadAround(fieldX, fieldY);

		this.isDigging = true;
		this.playerRigidbody.velocity = new Vector2(0f, 0f);

		// Get X in vector 2
		float positionX = belowField.transform.position.x;

		// Convert scene position to Y in vector 2
		float directionY = belowField.transform.position.y - GC.worldBoxSize.x * 0.5f;

		// Snaps x to the cell centre first, so the tween below only moves vertically.
		this.playerObj.transform.position = new Vector3
		(
			positionX, 
			playerObj.transform.position.y, 
			base.transform.position.z
		);

		float digSpeed = PlayerController.@get().getCountedDigTime(fieldY, isGoldenDrill);
		// Must come before MoveTo, because setPlayerPhisicsState calls iTween.Stop.
		this.setPlayerPhisicsState(false);
		this.isFlying = false;
		this.digger.playDigDown();

		if(this.playerObj.isPlayerDead())
		{
			belowField.stopDiggingField();
		}
		else
		{
			belowField.digField(DigDirection.DigDown, digSpeed);
			this.playerObj.startDiggingFieldParticles(DigDirection.DigDown);
		}

        Vector3 pos = new Vector3(
            positionX, 
            directionY, 
            base.transform.position.z
        );

        // digSpeed is used as a rate. The tween and callback last 1/digSpeed seconds, so digSpeed = 2
        // gives 0.5 s and a callback after 500 ms.
        float digDuration = 1f / digSpeed;
        iTweenExtensions.MoveTo(this.playerObj.gameObject, pos, digDuration, 0f, EaseType.easeOutSine);
		FactorySound.factory().playDigging();
		// Forces a kinematic body even when dead, where setPlayerPhisicsState left it dynamic.
		this.playerRigidbody.isKinematic = true;

		// The delay is truncated to whole milliseconds: digSpeed 3 gives 333 ms. The null check
		// uses Unity's destroyed-object comparison, so a destroyed component is skipped.
		TORVOROSyncThread.onPostStart((int)(digDuration * 1000f), new RunOnThreadFinish(() => 
		{
			if(this == null) return;
			this.stopDigging(fieldX, fieldY, true);
		}));
		return true;
	}

	/// <summary>
	/// Same sequence as digDown, but it uses boxChooserRight's field, spreads water one column
	/// further out and slides horizontally.
	/// </summary>
	private bool digHorizontal(bool isRight, int fieldX, int fieldY)
	{
		this.lastMineral = GameWorldHelper.getWorld(fieldX, fieldY);

		bool isGoldenDrill = false;
		if(PlayerController.@get().getAura(GameIds.ActionGoldenDrill) > 0)
		{
			isGoldenDrill = true;
		}
		
		// We can dig?
		if(!this.userCanDig(this.lastMineral))
		{
			return false;
		}

		// We have some fuel?
		if(PlayerController.world().activeFuel <= 0)
		{
			showCantDigText();
			return false;
		}

		// Getting our active box for dig in chooser
		Field belowField = this.boxChooserRight.belowField;
		
		// This's our future field with particles and hit animation
		if(belowField == null)
		{
			TORVOROBaseAbstract.e("Something is wrong with digging.... Abort");
			return false;
		}

		this.addIfMineral(this.lastMineral);

		belowField.checkEmiterForActions();
		this.activeDiggingField = belowField;

		GameWorldHelper.updateWorld(MineralType.MineralDigging, fieldX, fieldY);
		if(this.lastMineral == MineralType.MineralWater_0)
		{
			FactorySound.factory().playWaterHit();
			if(isRight)
			{
				GUtils.updateFieldHorizontallyWater(fieldX + 1, fieldY);
			}
			else
			{
				GUtils.updateFieldHorizontallyWater(fieldX - 1, fieldY);
			}
		}

		reloadAround(fieldX, fieldY);

		this.isDigging = true;
		this.playerRigidbody.velocity = new Vector2(0f, 0f);

		// Get X in vector 2
		float positionX = belowField.transform.position.x;

		// Convert scene position to Y in vector 2
		float directionY = belowField.transform.position.y - GC.worldBoxSize.x * 0.5f;

		// Snaps y to the row line first, so the tween slides the vehicle only in x.
		this.playerObj.transform.position = new Vector3
		(
			playerObj.transform.position.x, 
			directionY, 
			base.transform.position.z
		);

		float digSpeed = PlayerController.@get().getCountedDigTime(fieldY, isGoldenDrill);
		this.setPlayerPhisicsState(false);
		this.isFlying = false;
		this.digger.playDigHorizontal();

		if(this.playerObj.isPlayerDead())
		{
			belowField.stopDiggingField();
		}
		else
		{
			if(isRight)
			{
				belowField.digField(DigDirection.DigRight, digSpeed);
				this.playerObj.startDiggingFieldParticles(DigDirection.DigRight);
			}
			else
			{
				belowField.digField(DigDirection.DigLeft, digSpeed);
				this.playerObj.startDiggingFieldParticles(DigDirection.DigLeft);
			}
		}

        Vector3 pos = new Vector3(
            positionX, 
            directionY, 
            base.transform.position.z
        );

        float digDuration = 1f / digSpeed;
        iTweenExtensions.MoveTo(this.playerObj.gameObject, pos, digDuration, 0f, EaseType.easeOutSine);
		FactorySound.factory().playDigging();
		this.playerRigidbody.isKinematic = true;

		TORVOROSyncThread.onPostStart((int)(digDuration * 1000f), new RunOnThreadFinish(() => 
		{
			if(this == null) return;
			this.stopDigging(fieldX, fieldY, false);
		}));
		return true;
	}

	/// <summary>
	/// Throttles the no-fuel message to one per 800 ms. Example: attempts at 0, 500 and 900 ms show
	/// it at 0 and 900.
	/// </summary>
	private void showCantDigText()
	{
		if(this.lastTextTime < 0L)
		{
			this.lastTextTime = TORVOROUtils.getTimeInMiliseconds();
			ConsoleUtils.onPlayText(TORVOROLoc.Get("console_cant_dig_no_fuel"), Color.red);
			return;
		}
		long timeInMiliseconds = TORVOROUtils.getTimeInMiliseconds() - this.lastTextTime;
		if(timeInMiliseconds < 800L)
		{
			return;
		}
		this.lastTextTime = TORVOROUtils.getTimeInMiliseconds();
		ConsoleUtils.onPlayText(TORVOROLoc.Get("console_cant_dig_no_fuel"), Color.red);
	}

	/// <summary>
	/// Runs from the dig's delayed callback. It empties the cell, charges drill fuel, restores
	/// physics and clears both histories. It falls into flying when the cell at fieldY - 1 is
	/// empty.
	/// </summary>
	private void stopDigging(int fieldX, int fieldY, bool isDiggingDown)
	{
		GameWorldHelper.updateWorld(MineralType.MineralEmpty, fieldX, fieldY);
		FactorySound.factory().stopDigging();
		this.playerObj.stopDiggingFieldParticles();
		PlayerController.@get().updateDrillConsumptionFuel();
		this.setPlayerPhisicsState(true);
		this.digger.updateSpeed(0f, 0f, 0f, 0f);
		this.playerRigidbody.velocity = Vector2.zero;
		this.historySpeed = new BetterList<Vector2>();
		this.historyMove = new BetterList<bool>();
		Player.playerSpeedY = 0f;
		this.isDriving = true;
		this.isFlying = false;
		
		if(GameWorldHelper.isEmptyInWorld(fieldX, fieldY - 1))
		{
			this.isFlying = true;
			this.isDriving = false;
		}

		this.digger.updateBools(false, this.isFlying);
		if(this.isFlying)
		{
			this.digger.updateSpeed(0f, -0.1f, 0f, -0.25f);
		}
		this.activeDiggingField = null;
		GC.@get().saveGame();

		// isDigging stays true for 250 ms more, so FixedUpdate keeps skipping movement until this
		// callback clears it.
		TORVOROSyncThread.onPostStart(250, new RunOnThreadFinish(() => 
		{
			GameWorldHelper.updateWorld(MineralType.MineralEmpty, fieldX, fieldY);
			this.drivingFlyingScript.setIsDriving(false);
			this.isDigging = false;
			Player.playerSpeedY = 0f;

			// For a puzzle piece, the experience and achievement step waits for the unlock to
			// finish.
			if(this.lastMineral == MineralType.Mineral_Special_Treasure_6)
			{
				PlayerController.@get().unlockNewPuzzleItem(new RunOnThreadFinish(() => 
				{
					this.checkAchievementsIfAreUnlockAndIncreaseUserExperience();
				}));
				return;
			}
			this.checkAchievementsIfAreUnlockAndIncreaseUserExperience();
		}));
	}

	/// <summary>
	/// Every finished dig counts toward the dig goal and grants 1 experience. When an achievement
	/// unlocks, time is paused and the experience is granted only when the toast ends. Types other
	/// than minerals and treasures get empty texts. Input is reset so held keys do not carry over
	/// after the pause.
	/// </summary>
	private void checkAchievementsIfAreUnlockAndIncreaseUserExperience()
	{
		PlayerController.@get().callUpdateDiggingFieldNumberGoal(1);
		if(AchievementsUtils.unlockAchievement(PlayerController.world().world, this.lastMineral))
		{
			Time.timeScale = 0f;
			CongratsUI congratsUI = CongratsUI.create();
			string text = string.Empty;
			string message = string.Empty;
			if(this.lastMineral <= MineralType.Mineral_30)
			{
				text = TORVOROLoc.Get("console_found_new_mineral");
				message = TextsUtils.getMineralName((byte)this.lastMineral, PlayerController.world().world);
			}
			else
			{
				if(this.lastMineral >= MineralType.Mineral_Treasure_0 && this.lastMineral <= MineralType.Mineral_Treasure_14)
				{
					text = TORVOROLoc.Get("console_found_new_treasure");
					message = TextsUtils.getMineralName((byte)this.lastMineral, PlayerController.world().world);
				}
			}
			DiggerInputManager.input().reset();
			congratsUI.showTextIcoToast(AchievementsUtils.getCorrectMineralSprite(this.lastMineral), text, message, new OnEndParticleSystemDelegate(() => 
			{
				Time.timeScale = 1f;
				GUtils.changeValueFor(GameIds.Ico_Exp, 1L);
			}));
			return;
		}
		GUtils.changeValueFor(GameIds.Ico_Exp, 1L);
	}
	#endregion
	#region Getters
	/// <summary>
	/// Before initPlayer it returns -999. The int cast truncates toward zero. Example: box width 1
	/// and x = 3.7 gives column 3.
	/// </summary>
	public int getPlayerFieldX()
	{
		if(this.playerObj == null)
		{
			return -999;
		}
		return (int)(this.playerObj.transform.position.x / GC.worldBoxSize.x);
	}

	/// <summary>
	/// Example: box height 1, half height 0.5, y = 4.2 gives (4.2 - 0.5) / 1 = 3.7, truncated to
	/// row 3.
	/// </summary>
	public int getPlayerFieldY()
	{
		if(this.playerObj == null)
		{
			return -999;
		}
		return (int)((this.playerObj.transform.position.y - GC.halfWorldBoxSize.y) / GC.worldBoxSize.y);
	}

	public float getPlayerVelY()
	{
		return this.playerRigidbody.velocity.y;
	}

	public float getPlayerVelX()
	{
		return this.playerRigidbody.velocity.x;
	}

	public void playInAnimator(string trigger)
	{
		this.digger.setTrigger(trigger);
	}
	public void updateIfIsInsideBase(bool isInside)
	{
		this.isInsideBase = isInside;
	}
	public bool isInBase()
	{
		return this.isInsideBase;
	}
	public Rigidbody2D getRigidbody()
	{
		return this.playerRigidbody;
	}
	public void setDiggerModelVisibility(bool isVisible)
	{
		this.digger.gameObject.SetActive(isVisible);
	}
	public DiggerAnimations getDiggerAnimations()
	{
		return this.digger;
	}
	public bool isPlayerFlying()
	{
		return this.isFlying;
	}
	#endregion
}
