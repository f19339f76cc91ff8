/*
 * Drives the in-game status bar: life and fuel bars with numbers, backpack and action capacity,
 * depth, currency counters and the aura list. It sets a refresh rate of four per second and fills
 * everything once in Awake and again in Start, after the world offset is known. Each customUpdate
 * updates navigation and auras, then redraws values from the player controller. Until a player
 * object exists the depth label reads " - " and the other values are not redrawn.
 */
using UnityEngine;

public class FuelLifeUserBarScript : TORVOROCustomTimeRefreshScript {
	public UIProgressBar lifeBar;
	public UIProgressBar fuelBar;
	public UILabel tvDistance;
	public UILabel tvBackpack;
	public UILabel tvActions;
	public UILabel lLife;
	public UILabel lFuel;
	private Player player;
	public UITweener lifeAnim;
	public UITweener fuelAnim;
	public UI2DSprite playerActiveIco;
	public MoneyCounter moneyCounter;
	public DiamondCounter diamondCounter;
	public WoodCounter woodCounter;
	/// <summary>
	/// Depth offset for the current world part, worldPart times 1000, set in Start.
	/// </summary>
	private int worldOffset;
	private PlayerNavigationScript navScript;
	public AuraControllerScript auraController;

	private void Awake() {
		navScript = GetComponent<PlayerNavigationScript>();
		navScript.initPlayerNavigation();
		updateNumberPerSecond = 4.0f;
		auraController.forceRecreate();
		forceUpdate();
		playerActiveIco.sprite2D = PlayerUILoader.loadPlayerSprite(PlayerController.world().diggerSettingsId);
	}

	private void Start() {
		worldOffset = PlayerController.world().worldPart*1000;
		auraController.forceRecreate();
		forceUpdate();
	}
	
	public override void customUpdate() {
		// Skips updates while time is nearly stopped, but only when the tutorial allows camera
		// movement.
		if (Time.timeScale < 0.1f && TutorialController.@get().allowMoveCamera) {
			return;
		}
		if (player == null) {
			// The player is looked up lazily and only once a game scene controller exists.
			if (GameSC.@get() != null) {
				player = InGameController.getPlayer();
			}
			tvDistance.text = " - ";
			return;
		}
		navScript.updateNavigation(player);
		updateAuraList();
		lifeBar.value = PlayerController.@get().getCurrentLifeValue();
		fuelBar.value = PlayerController.@get().getCurrentFuelValue();
		
		// Values above 1 are shown whole and smaller ones with one decimal: 12.6 reads "13", 0.37
		// reads "0.4".
		if (PlayerController.world().activeLife > 1.0f) {
			lLife.text = string.Format("{0:0}", PlayerController.world().activeLife);
		} else {
			lLife.text = string.Format("{0:0.0}", PlayerController.world().activeLife);
		}
		if (PlayerController.world().activeFuel > 1.0f) {
			lFuel.text = string.Format("{0:0}", PlayerController.world().activeFuel);
		} else {
			lFuel.text = string.Format("{0:0.0}", PlayerController.world().activeFuel);
		}
		tvBackpack.text = string.Empty+PlayerController.@get().getCurrentMineralCapacity()+"/"+PlayerController.@get().getMaxMineralCapacity();
		tvActions.text = string.Empty+PlayerController.@get().getCurrentActionCapacity()+"/"+PlayerController.@get().getMaxActionsCapacity();
		// At 15% or less the warning tween is enabled and started once; the enabled check stops it
		// restarting on every tick.
		if (lifeBar.value <= 0.15f) {
			if (!lifeAnim.isActiveAndEnabled) {
				lifeAnim.enabled = true;
				lifeAnim.PlayForward();
			}
		} else {
			if (lifeAnim.isActiveAndEnabled) {
				lifeAnim.enabled = false;
			}
		}
		if (fuelBar.value <= 0.15f) {
			if (!fuelAnim.isActiveAndEnabled) {
				fuelAnim.enabled = true;
				fuelAnim.PlayForward();
			}
		} else {
			if (fuelAnim.isActiveAndEnabled) {
				fuelAnim.enabled = false;
			}
		}
		// Depth is the player's field row minus the world-part offset: row 2350 in part 2 shows
		// 350.
		tvDistance.text = ""+(player.getPlayerFieldY()-worldOffset);
		moneyCounter.updateValue();
		diamondCounter.updateValue();
		woodCounter.updateValue();
	}
	
	private void updateAuraList() {
		// The flag is read and cleared in one call: when set the aura grid is rebuilt from
		// scratch, otherwise it is only trimmed and refreshed.
		if (PlayerController.@get().isNeedUpdateAuraAndSetAsFalse()) {
			auraController.forceRecreate();
		} else {
			auraController.forceUpdate();
		}
	}
}
