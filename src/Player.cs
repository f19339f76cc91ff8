/*
 * Owns one digger's life cycle. It spawns the digger prefab as a child and keeps its DiggerMove,
 * starts it in timed steps, repositions it on restart, turns hits into life loss, and runs death
 * and respawn. Hit methods pass raw damage through PlayerController armor reductions and then
 * absorbeDamageWithShield before playerLostLifes; a lethal hit only records which death animation
 * to use. The death itself happens when checkPlayerLifes finds no life left and calls
 * destroyPlayerIfWeShould. waitForStart, isDead and isDyingAnimation are shared flags that gate
 * actions and repeated deaths.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
	/// <summary>
	/// Static vertical speed; PlayerCheckCollision uses its absolute value to size fall damage.
	/// </summary>
	public static float playerSpeedY = 0f;
	private bool isDead = false;
	/// <summary>
	/// Either this flag or isPlayerImmortal, which setAsImmortal sets, blocks hit damage and death.
	/// </summary>
	public bool isImmortal = false;
	public bool isDyingAnimation = false;
	public int playerID = 0;
	/// <summary>
	/// Stays true from creation or restart until the second delayed step of
	/// startPlayerWithParticle; while true, isReadyToPlay and checkIfPlayerMayDoAction report
	/// false.
	/// </summary>
	protected bool waitForStart = true;
	public Animator globalAnimator;
	public RapidMultipleStartStopParticleScript particleGlobalEmitter;
	public RapidStartStopParticleScript bossStartStopParticles;
	/// <summary>
	/// Death trigger chosen by the last lethal hit, starting as the plain Death trigger;
	/// destroyPlayerIfWeShould plays it.
	/// </summary>
	string destroyPlayerType = PlayerTriggerTypes.Death;
	protected DiggerMove playerMove;
	/// <summary>
	/// Life added per regenerateUserLifeIfCan call; zero disables healing.
	/// </summary>
	private float regenerationLife = 0f;
	private bool isPlayerImmortal = false;
	public static GameIds lastUsedAction = GameIds.ActionNone;
	public StartStopParticleScript diggingParticles;

	/// <summary>
	/// Loads the prefab Players/digger_&lt;diggerID&gt;, parents it at the local origin at 95%
	/// scale and keeps its DiggerMove for all later calls. Any exception during loading or setup is
	/// caught and logged instead of thrown.
	/// </summary>
	public virtual void createPlayerAs(int playerIDNew, int diggerID)
	{
		try
		{
			var go = (GameObject)Instantiate(Resources.Load("Players/digger_"+diggerID, typeof(GameObject)));
			go.transform.SetParent(transform);
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = new Vector3(0.95f, 0.95f, 1.0f);
			go.SetActive(true);
			waitForStart = true;
			playerMove = go.GetComponent<DiggerMove>();

			this.playerID = playerIDNew;
			
			stopDiggingFieldParticles();
			particleGlobalEmitter.stopParticles();
		}
		catch
		{
			TORVOROBaseAbstract.e("createPlayerAs - Player doesn't exist! - "+playerID);
		}
	}

	/// <summary>
	/// Resets flags and physics for a fresh run. With no active digger, regenerationLife stays zero
	/// and regeneration never heals.
	/// </summary>
	public virtual void initializePlayer()
	{
		particleGlobalEmitter.stopParticles();
		playerMove.restartMoving();
		waitForStart = true;
		
		isDead = false;
		isDyingAnimation = false;
		playerMove.setPlayerPhisicsState(false);
		PlayerController.get().callUpdateDiggerLevelGoal();
		PlayerController.get().updateDiggerSettings();

		regenerationLife = 0;
		int diggerSettingsId = PlayerController.world().diggerSettingsId;
		PlayerDiggerSettings currentDigger = GC.game().getActiveDigger();
		if(currentDigger == null){
			return;
		}
		// The level indexes level_regeneration; for example, level 2 reads the third entry.
		int regenerationLevel = currentDigger.getLevelFor(GameIds.Ico_Regeneration);
		regenerationLife = GC.diggerData(diggerSettingsId).level_regeneration[regenerationLevel];
	}

	/// <summary>
	/// Starts the digger in two delayed steps. After 100 ms it is shown with physics still off and
	/// the teleport animation and sound play. 500 ms later physics turns on and waitForStart
	/// clears, so the player can act about 600 ms after the call.
	/// </summary>
	public virtual void startPlayerWithParticle(PlayerParticleTypes particleID)
	{
		TORVOROBaseAbstract.d("Waiting for start player");
		waitForStart = true;
		playerMove.restartMoving();
		playParticleFromEmitterWithId(particleID);

		TORVOROSyncThread.onPostStart(100, () =>
        {
			// Unity's overloaded null check stops the callback if the component was destroyed
			// meanwhile.
			if(this == null){
				return;
			}
			updatePlayerVisibility(true);
			playerMove.setPlayerPhisicsState(false);
			TORVOROBaseAbstract.i("Start player");
			PlayerController.get().callUpdateDiggerLevelGoal();
			playTeleportAnimation();
			FactorySound.factory().playEnterTeleport();
			TORVOROSyncThread.onPostStart(500, () =>
            {
				if(this == null){
					return;
				}
				playerMove.setPlayerPhisicsState(true);
				waitForStart = false;
            });
        });
	}

	/// <summary>
	/// Hides the digger, freezes physics and sets waitForStart, then moves the world so the digger
	/// stands at the chosen point; with no save the given position is used directly.
	/// </summary>
	public virtual void restartPlayer(SaveWorld worldSave, Vector2 playerNewPosition)
	{
		TORVOROBaseAbstract.i("Restart player for position "+playerNewPosition);
		stopBossBomb();
		waitForStart = true;
		playerMove.setPlayerPhisicsState(false);
		gameObject.SetActive(true);
		updatePlayerVisibility(false);
		PlayerController.get().updateDiggerSettings();
		PlayerController.get().callUpdateDiggerLevelGoal();

		if(worldSave==null){
			GameSC.get().forceRepositionWorldForPlayerToPos(playerNewPosition.x, playerNewPosition.y);
			return;
		}

		// -1 is the default when no field was stored; only when both are -1 does the saved
		// position stand.
		int cX = PlayerPrefs.GetInt("p_fX", -1);
		int cY = PlayerPrefs.GetInt("p_fY", -1);

		if(cX == -1 && cY == -1){
			GameSC.get().forceRepositionWorldForPlayerToPos(worldSave.diggerPosX, worldSave.diggerPosY);
			return;
		}

		// Converts the saved position to field indices by dividing by the box size. For example,
		// diggerPosX 7.3 with box width 1 gives field 7, and a stored cX of 5 then moves the
		// digger to x 5.5.
		int playerFieldX = (int)(worldSave.diggerPosX / GC.worldBoxSize.x);
		int playerFieldY = (int)(worldSave.diggerPosY / GC.worldBoxSize.y);

		// The stored field overrides the save when either coordinate differs; +0.5 on x centers
		// the digger in the box.
		if(playerFieldX != cX || playerFieldY != cY){
			worldSave.diggerPosX = cX * GC.worldBoxSize.x + 0.5f;
			worldSave.diggerPosY = cY * GC.worldBoxSize.y;
		}

		GameSC.get().forceRepositionWorldForPlayerToPos(worldSave.diggerPosX, worldSave.diggerPosY);
	}

	/// <summary>
	/// Returns while life remains, while there is no world, or while any immortal, dead or dying
	/// flag is set.
	/// </summary>
	public void checkPlayerLifes()
	{
		if(PlayerController.world()==null || PlayerController.world().activeLife>0){
			return;
		}

		if(isPlayerImmortal || isImmortal || isDead || isDyingAnimation){
			return;
		}

		TORVOROBaseAbstract.d("checkPlayerLifes - destroy player...");
		destroyPlayerIfWeShould();
	}
	
	private void setDestroyPlayerType(string typeToDestroy)
	{
		destroyPlayerType = typeToDestroy;		
	}
	
	/// <summary>
	/// isDyingAnimation is set first so repeated calls stop at the guard. After the game is saved,
	/// the rigidbody becomes dynamic with gravity 10 so the body drops during the death animation.
	/// </summary>
	private void destroyPlayerIfWeShould()
	{
		if(isPlayerImmortal || isImmortal || isDead || isDyingAnimation){
			return;
		}

		if(PlayerController.world().activeLife>0){
			return;
		}

		DiggerInputManager.input().reset();

		isDyingAnimation = true;
		UIController.getUI().hideAllUI();
		ConsoleUtils.clearAll();
		isDead = true;
		GC.get().saveGame();
		stopDiggingFieldParticles();
		playerMove.stopMoving();
		playerMove.getDiggerAnimations().updateIsDead(true);
		playerMove.setDiggerModelVisibility(true);
		playerMove.setPlayerPhisicsState(false);
		playerMove.getRigidbody().isKinematic = false;
		playerMove.getRigidbody().gravityScale = 10f;
		Time.timeScale = 1.0f;

		// The recorded trigger plays 10 ms later; the sound and destroy particles play only for
		// explosion, fall-hit and stone deaths.
		TORVOROThread.onPostStart(this, 10, () =>
        {
			playAnimationWithTrigger(destroyPlayerType);
			if(destroyPlayerType == PlayerTriggerTypes.DeathExplosion || destroyPlayerType == PlayerTriggerTypes.DeathFallHit || destroyPlayerType == PlayerTriggerTypes.DeathStone){
				FactorySound.factory().playDiggerDeath();
				playParticleFromEmitterWithId(PlayerParticleTypes.DestroyPlayer);
			}
        });

        // Read now so the respawn handler, which runs after the delay and user input, uses the
        // mode at the moment of death.
        bool isPlayerInBossMode = BossCageController.isBossMode();
     
		TORVOROThread.onPostStart(GC.get(), 1500, () =>
        {
			if(this == null){
				return;
			}
			playerMove.getRigidbody().isKinematic = true;
			playerMove.setDiggerModelVisibility(false);
			playerMove.getRigidbody().gravityScale = 1;
			// Read before the digger object is destroyed, because playerMove belongs to it; these
			// become the respawn field.
			int pX = playerMove.getPlayerFieldX();
			int pY = playerMove.getPlayerFieldY();

			GameObject.DestroyImmediate(playerMove.gameObject);
			isDyingAnimation = false;

			UIController.getUI().hideAllUI();
			Time.timeScale = 1.0f;

			// OK buys a respawn at the death field. Any other answer shows an ad first, then sends
			// the digger to the nearest base and prints the loss messages.
			UIController.getUI().openRespawn().setDelegate(delegate(int dialogId, TORVORODialogButtonType dialog)
			{
				if(isPlayerInBossMode){
					BossCageController.get().setAsInCadeMode();
				}

				if(dialog == TORVORODialogButtonType.DialogOK)
				{ //Buy
					buyRespawn(pX, pY);
					UIController.getUI().resumeGame();
				}
				else
				{ //See plus to return
					GC.get().showGameAds(delegate()
					{
						goToNearBase(pX, pY);
						UIController.getUI().resumeGame();

						ConsoleUtils.onPlayText(TORVOROLoc.Get("console_lost_all_shield"), Color.red);
						ConsoleUtils.onPlayText(TORVOROLoc.Get("console_lost_all_minerals"), Color.red);
						ConsoleUtils.onPlayText(TORVOROLoc.Get("console_lost_all_items"), Color.red);
					});
				}
			});

        });

	}

	/// <summary>
	/// Respawns at the death field, or in boss mode at the boss restart field, whose Y is negated
	/// here. If the field below is not empty, the death field gets MineralDeath first. Both restart
	/// calls get false, where goToNearBase passes true.
	/// </summary>
	private void buyRespawn(int pX, int pY)
	{
		if(!GameWorldHelper.isEmptyInWorld(pX, pY-1)){
			GameWorldHelper.updateWorld(MineralType.MineralDeath, pX, pY);	
		}

		if(BossCageController.isBossMode()){
			PlayerController.world().diggerPosX = PlayerController.boss().diggerRestartX * GC.worldBoxSize.x + 0.5f;
			PlayerController.world().diggerPosY = (-PlayerController.boss().diggerRestartY) * GC.worldBoxSize.y;
		}else{
			PlayerController.world().diggerPosX = pX * GC.worldBoxSize.x + 0.5f;
			PlayerController.world().diggerPosY = pY * GC.worldBoxSize.y;
		}

		InGameController.get().restartPlayerAfterDeath(PlayerController.world(), false);
		PlayerController.get().restartLifeAndFuelAfterDeath(false);
		PlayerController.get().save();
	}

	/// <summary>
	/// Like buyRespawn, but uses the world point of the base nearest this object as-is, without box
	/// scaling.
	/// </summary>
	private void goToNearBase(int pX, int pY)
	{
		if(!GameWorldHelper.isEmptyInWorld(pX, pY-1)){
			GameWorldHelper.updateWorld(MineralType.MineralDeath, pX, pY);	
		}

		Vector3 nearBase = InGameController.getGameWorld().baseContrl.getNearestBase(transform.position);

		PlayerController.world().diggerPosX = nearBase.x;
		PlayerController.world().diggerPosY = nearBase.y;

		InGameController.get().restartPlayerAfterDeath(PlayerController.world(), true);
		PlayerController.get().restartLifeAndFuelAfterDeath(true);
		PlayerController.get().save();
	}

	private void runHitAnim()
	{
		playerMove.playInAnimator(PlayerTriggerTypes.Hit);
	}

	private void runShieldAnim()
	{
		playerMove.playInAnimator(PlayerTriggerTypes.HitShield);
	}

	/// <summary>
	/// Any BossFallingStone on the object is destroyed. A non-lethal hit knocks the digger down
	/// with a 9-unit impulse.
	/// </summary>
	public void hitToBossField(GameObject bossObj)
	{
		if(isPlayerImmortal || isImmortal || isDead){
			return;
		}

		BossFallingStone stone = bossObj.GetComponent<BossFallingStone>();
		if(stone != null){
			stone.destroyStone();
		}

		float dmg = BossCageController.getBossController().getAttack3Damage();
		dmg = PlayerController.get().getFallArmorDamage(dmg);
		dmg = absorbeDamageWithShield(GameIds.ActionArmorHit, dmg);

		if(PlayerController.get().playerLostLifes(dmg)){
			setDestroyPlayerType(PlayerTriggerTypes.Death);
		}else{
			playerMove.getRigidbody().AddForce(new Vector2(0, -9), ForceMode2D.Impulse);
		}
	}

	public void hitToBoss(GameObject bossObj)
	{
		if(isPlayerImmortal || isImmortal || isDead){
			return;
		}

		BossController bossControl = bossObj.GetComponent<BossController>();
		float dmg = bossControl.getAttack2Damage();
		dmg = PlayerController.get().getFallArmorDamage(dmg);
		dmg = absorbeDamageWithShield(GameIds.ActionArmorHit, dmg);

		if(PlayerController.get().playerLostLifes(dmg)){
			setDestroyPlayerType(PlayerTriggerTypes.DeathExplosion);
		}
	}

	public void hitToBossAttackPlace(GameObject bossObj)
	{
		if(isPlayerImmortal || isImmortal || isDead){
			return;
		}

		// The attack place is a child of the boss, so the BossController is read from its parent.
		BossController bossControl = bossObj.transform.parent.gameObject.GetComponent<BossController>();
		float dmg = bossControl.getAttack1Damage();
		dmg = PlayerController.get().getFallArmorDamage(dmg);
		dmg = absorbeDamageWithShield(GameIds.ActionArmorHit, dmg);

		if(PlayerController.get().playerLostLifes(dmg)){
			setDestroyPlayerType(PlayerTriggerTypes.DeathExplosion);
		}
	}

	public void hitToStone(GameObject stoneObj)
	{
		if(isPlayerImmortal || isImmortal || isDead){
			return;
		}

		// Skips armor and shield and passes 999999 straight to playerLostLifes.
		float removeAll = 999999f;
		if(PlayerController.get().playerLostLifes(removeAll)){
			setDestroyPlayerType(PlayerTriggerTypes.DeathStone);
		}
	}

	/// <summary>
	/// Shared path for water, lava, gas and explosion hits. Damage is drawn uniformly between index
	/// 0 and 1 of the named data array (defaults 50 and 500), reduced by the matching armor, then
	/// by the shield of the same type.
	/// </summary>
	void _hitToSpecial(string name, GameIds absorbType, string deathType)
	{
		if(isPlayerImmortal || isImmortal || isDead){
			return;
		}

		float minDmg = TORVORO.data().getFArrayValue(name, 0, 50f);
		float maxDmg = TORVORO.data().getFArrayValue(name, 1, 500f);
		float dmg = UnityEngine.Random.Range(minDmg, maxDmg);

		switch(absorbType)
		{
			case GameIds.ActionArmorWater:
				dmg = PlayerController.get().getWaterArmorDamage(dmg);
			break;

			case GameIds.ActionArmorLawa:
				dmg = PlayerController.get().getLawaArmorDamage(dmg);
			break;

			case GameIds.ActionArmorGas:
				dmg = PlayerController.get().getGasArmorDamage(dmg);
			break;

			case GameIds.ActionArmorExplosion:
				dmg = PlayerController.get().getExplosionArmorDamage(dmg);
			break;
		}
		
		dmg = absorbeDamageWithShield(absorbType, dmg);

		if(PlayerController.get().playerLostLifes(dmg)){
			setDestroyPlayerType(deathType);
		}
	}

	public void hitToWater()
	{
		_hitToSpecial("damageFromWaterMinMax", GameIds.ActionArmorWater, PlayerTriggerTypes.DeathWater);
	}

	public void hitToLawa()
	{
		_hitToSpecial("damageFromLawaMinMax", GameIds.ActionArmorLawa, PlayerTriggerTypes.DeathLawa);
	}

	public void hitToGas()
	{
		_hitToSpecial("damageFromGasMinMax", GameIds.ActionArmorGas, PlayerTriggerTypes.DeathGas);
	}
	
	public void hitToExplosion()
	{
		_hitToSpecial("damageFromExplosionMinMax", GameIds.ActionArmorExplosion, PlayerTriggerTypes.DeathExplosion);
	}

	/// <summary>
	/// The fall sound plays before the immortality check, so it is heard even when no damage is
	/// taken.
	/// </summary>
	public void hitToGround(float damage)
	{
		FactorySound.factory().playFallHit();

		if(isPlayerImmortal || isImmortal || isDead){
			return;
		}

		damage = PlayerController.get().getFallArmorDamage(damage);
		damage = absorbeDamageWithShield(GameIds.ActionArmorHit, damage);

		if(PlayerController.get().playerLostLifes(damage)){
			setDestroyPlayerType(PlayerTriggerTypes.DeathFallHit);
		}
	}

	/// <summary>
	/// Spends the shield aura of the given type before life. With shield 30, damage 50 returns 20
	/// and empties the shield, and damage 10 returns 0 and leaves 20. The shield or hit animation
	/// plays only when life before the hit exceeds the remaining damage.
	/// </summary>
	float absorbeDamageWithShield(GameIds shieldType, float damageIn)
	{
		float lifeInput = PlayerController.world().activeLife;
		float remainShield = PlayerController.get().getAura(shieldType);

		if(remainShield>0){
			FactorySound.factory().playAbsorbShield();

			if(damageIn >= remainShield){
				ConsoleUtils.onPlayText(TORVOROLoc.Get("console_absorbed_damage")+" "+(int)remainShield, Color.yellow);
				damageIn -= remainShield;
				PlayerController.get().setAura(shieldType, 0);
			}else{
				remainShield -= damageIn;
				ConsoleUtils.onPlayText(TORVOROLoc.Get("console_absorbed_damage")+" "+(int)damageIn, Color.yellow);
				damageIn = 0;

				if(remainShield<1){
					remainShield = 0;
				}

				// Stored as an int, so fractions drop; a remainder below 1, such as 0.5 from
				// damage 29.5, becomes 0.
				PlayerController.get().setAura(shieldType, (int)remainShield);
			}

			if(lifeInput>damageIn){
				runShieldAnim();
			}

			return damageIn;
		}

		if(lifeInput>damageIn){
			runHitAnim();
		}

		return damageIn;
	}

	public bool isPlayerDead()
	{
		return isDead;
	}
	
	public bool isReadyToPlay()
	{
		return !waitForStart;
	}

	public void setAsImmortal(bool isImmortal)
	{
		isPlayerImmortal = isImmortal;
	}

	/// <summary>
	/// Requires a live, started digger that is neither digging nor moving; playerMove must already
	/// exist.
	/// </summary>
	public bool checkIfPlayerMayDoAction()
	{
		if(isDead) return false;
		if(waitForStart) return false;
		if(playerMove.userIsDigging()) return false;
		if(playerMove.isUserFlyingOfMoving()) return false;

		return true;
	}

	public float getPlayerPosY()
	{
		return transform.position.y;
	}

	public float getPlayerPosX()
	{
		return transform.position.x;
	}

	public float getPlayerVelY()
	{
		if(playerMove == null) return -1;
		return playerMove.getPlayerVelY();
	}

	public float getPlayerVelX()
	{
		if(playerMove == null) return -1;
		return playerMove.getPlayerVelX();
	}

	public int getPlayerFieldX()
	{
		if(playerMove == null){
			return -1;
		}

		return playerMove.getPlayerFieldX();
	}

	public int getPlayerFieldY()
	{
		if(playerMove == null){
			return -1;
		}
		return playerMove.getPlayerFieldY();
	}

	/// <summary>
	/// Faces the particles along the dig: 0 degrees down, 90 right, -90 left; any other direction
	/// keeps the previous rotation.
	/// </summary>
	public void startDiggingFieldParticles(DigDirection dir)
	{
		if(dir == DigDirection.DigDown){
			diggingParticles.transform.localRotation = Quaternion.Euler(new Vector3(0,0,0));
		}else if(dir == DigDirection.DigRight){
			diggingParticles.transform.localRotation = Quaternion.Euler(new Vector3(0,0,90));
		}else if(dir == DigDirection.DigLeft){
			diggingParticles.transform.localRotation = Quaternion.Euler(new Vector3(0,0,-90));
		}

		diggingParticles.playParticles();
	}

	public void stopDiggingFieldParticles()
	{
		diggingParticles.stopParticles();
	}

	public void updateIfIsInsideBase(bool isInside)
	{
		if(playerMove != null){
			playerMove.updateIfIsInsideBase(isInside);
		}
	}
	
	public void waitForMapUpdate(bool needToWait)
	{
		updatePlayerVisibility(!needToWait);
		playerMove.setPlayerPhisicsState(!needToWait);
	}

	public Rigidbody2D getRigidbody()
	{
		if(playerMove != null){
			return playerMove.getRigidbody();	
		}

		return null;
	}

	/// <summary>
	/// Toggles every MeshRenderer under this object, including the digger, without deactivating
	/// GameObjects.
	/// </summary>
	void updatePlayerVisibility(bool isVisible)
	{
		MeshRenderer[] parts = gameObject.GetComponentsInChildren<MeshRenderer>();
		for(int x=0; x<parts.Length; x++){
			parts[x].enabled = isVisible;
		}
	}

	public void playTeleportAnimation()
	{
		playerMove.playInAnimator(PlayerTriggerTypes.Teleport);
	}

	void playParticleFromEmitterWithId(PlayerParticleTypes id, OnEndParticleSystemDelegate endDelegate = null)
	{
		if(id == PlayerParticleTypes.None){
			return;
		}

		particleGlobalEmitter.gameObject.SetActive(true);
		particleGlobalEmitter.playParticles((int)id, endDelegate);
	}
	
	/// <summary>
	/// Teleport goes to globalAnimator, None is ignored, and every other trigger goes to the
	/// digger's animator.
	/// </summary>
	public void playAnimationWithTrigger(string trigger)
	{
		if(trigger == PlayerTriggerTypes.None){
			return;
		}

		if(trigger == PlayerTriggerTypes.Teleport){
			playAnimationWithTriggerForAnimator(trigger, globalAnimator);	
			return;
		}

		playerMove.playInAnimator(trigger);
	}

	/// <summary>
	/// Logs and skips if the animator is not initialized, and enables the component when it is not
	/// active and enabled.
	/// </summary>
	void playAnimationWithTriggerForAnimator(string trigger, Animator currentAnimator)
	{	
		if(!currentAnimator.isInitialized){
			TORVOROBaseAbstract.e("Can't play because currentAnimator is not initialized! playAnimationWithTrigger: "+trigger);
			return;
		}
		
		if(!currentAnimator.isActiveAndEnabled){
			currentAnimator.enabled = true;
		}

		currentAnimator.SetTrigger(trigger);
	}

	public void playAnimationWithName(string animationName)
	{
		if(animationName == null || animationName.Length == 0){
			return;
		}

		if(!globalAnimator.isInitialized){
			TORVOROBaseAbstract.e("Can't play because globalAnimator is not initialized! playAnimationWithName: "+animationName);
			return;
		}
		
		if(!globalAnimator.isActiveAndEnabled){
			globalAnimator.enabled = true;
		}

		// Layer 0 at normalized time 1, the end of the clip.
		globalAnimator.Play(animationName, 0, 1);
	}

	/// <summary>
	/// Runs only when the tutorial allows camera movement. With no fuel outside a base, each call
	/// costs 10% of max life instead (max 200 loses 20). Otherwise regenerationLife is added and
	/// clamped, e.g. 195 + 10 with max 200 gives 200.
	/// </summary>
	public void regenerateUserLifeIfCan()
	{
		if(!TutorialController.get().allowMoveCamera){
			return;
		}

		if(PlayerController.world().activeFuel<=0){
			if(playerMove.isInBase()){
				return;
			}
			FactorySound.factory().playLowFuel();
			ConsoleUtils.onPlayText(TORVOROLoc.Get("console_no_fuel"), Color.red);
			float minusLife = PlayerController.get().getMaxLife()*0.1f;
			PlayerController.get().playerLostLifes(minusLife);

			return;
		}

		if(regenerationLife <= 0){
			return;
		}

		if(PlayerController.world().activeLife == PlayerController.get().getMaxLife()){
			return;
		}
	
		PlayerController.world().activeLife += regenerationLife;

		if(PlayerController.world().activeLife > PlayerController.get().getMaxLife()){
			PlayerController.world().activeLife = PlayerController.get().getMaxLife();
		}

		// The {0:.0} format prints one decimal and drops a zero integer part, so 0.5 shows as .5.
		ConsoleUtils.onPlayText(TORVOROLoc.Get("console_regeneration_life")+": "+string.Format("{0:.0}", regenerationLife), Color.green);
	}

	public bool isPlayerFlying()
	{
		return playerMove.isPlayerFlying();
	}

	/// <summary>
	/// The particles' end callback stops the effect and hides its object again.
	/// </summary>
	public void playBossBombs()
	{
		FactorySound.factory().playBombDynamiteExplosion();
		bossStartStopParticles.gameObject.SetActive(true);
		bossStartStopParticles.playParticles(() =>
		{
			stopBossBomb();
		});
	}

	void stopBossBomb()
	{
		bossStartStopParticles.stopParticles();
		bossStartStopParticles.gameObject.SetActive(false);
	}
}
