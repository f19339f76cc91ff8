/*
 * Holds the in-game scene controller, which one scene object publishes through a static instance
 * in Awake. On wake it finds the camera's shake and follow scripts and the "Player1" child, and
 * builds that player from the saved world's digger. It then loads the foreground and clamps the
 * saved life and fuel to the current maximums. Other code reaches it through get, getPlayer and
 * getGameWorld to teleport, respawn or restart the player, shake the camera and switch the
 * foreground. Player objects are never created anew, because createAndInitPlayer renames and
 * reinitializes the Player it is given.
 */
using UnityEngine;

/// <summary>
/// Singleton class handling all world related activity.
/// </summary>
public class InGameController : MonoBehaviour
{
	protected static InGameController instance = null;

	private Player player1 = null;
	
	public GameWorld gameWorld = null;

	public Camera onePlayerCamera = null;

	// Camera shake effect
	private TORVOROCameraShakeScript shakeCam = null;
	
	// Used to follow the player position
	private TORVOROCamera2DFollow followCam = null;

	private EZParallax activeForeground = null;

	// ==========================================================

	public void pauseResumeGameWorld(bool isPause)
	{
		gameWorld.pauseResumeGameWorld(isPause);
	}

	// ==========================================================

	private void onAwake()
	{
		// Both camera components must be in place before the player is set up, and the Player1
		// child must exist, or the lookups fail.
		shakeCam = onePlayerCamera.gameObject.GetComponent<TORVOROCameraShakeScript>();
		followCam = onePlayerCamera.gameObject.GetComponent<TORVOROCamera2DFollow>();
		player1 = gameObject.transform.Find("Player1").GetComponent<Player>();
		initAsSinglePlayer();

		initForeground();

		// Goal delegates and digger settings are refreshed last, so the maximums read below
		// reflect the current perks and items.
		initDelegatesAndRecountDiggerSettings();
	}

	private void initForeground()
	{
		activeForeground = ForegroundController.loadForegroundFor(transform, player1.gameObject, onePlayerCamera.gameObject);
	}

	private void initAsSinglePlayer()
	{
		// we need to read world data...
		player1 = createAndAttachPlayerTo(player1, 0, PlayerController.world().diggerSettingsId);
	}

	public void initDelegatesAndRecountDiggerSettings()
	{
		// refresh values from perks, settings, stats, inventory and packs
		PlayerController.get().initAndAddGoalDelegates();
		PlayerController.get().updateDiggerSettings();

		// we need to check activeLife & activeFuel
		float maxLife = PlayerController.get().getMaxLife();
		// The saved life is clamped to the current maximum, e.g. a max of 80 and a saved 100 give
		// 80. A lower saved value is kept. Fuel is handled the same way below.
		if (maxLife < PlayerController.world().activeLife)
		{
			PlayerController.world().activeLife = maxLife;
		}

		float maxFuel = PlayerController.get().getMaxFuel();
		if (maxFuel < PlayerController.world().activeFuel)
		{
			PlayerController.world().activeFuel = maxFuel;
		}
	}

	public void setStateForForeground(bool isEnabled)
	{
		// Unity's bool conversion treats a missing or destroyed foreground as false. The object is
		// only switched when its state actually changes.
		if (!activeForeground)
		{
			return;
		}

		if (isEnabled)
		{
			if (activeForeground.isActiveAndEnabled)
			{
				return;
			}
			activeForeground.gameObject.SetActive(true);
			return;
		}
		if (!activeForeground.isActiveAndEnabled)
		{
			return;
		}
		activeForeground.gameObject.SetActive(false);
	}

	public void shakeCameraFor(float time, Vector3 explosionPosition)
	{
		float dist = Mathf.Abs(Vector2.Distance(player1.transform.position, explosionPosition));
		// Explosions more than 5 units from the player do not shake the camera.
		if (dist > 5f)
		{
			return;
		}
		shakeCameraFor(time);
	}

	public void shakeCameraFor(float time)
	{
		// Below a time scale of 0.1 the shake is skipped, so a paused game does not shake.
		if (Time.timeScale < 0.1f)
		{
			return; // freeze
		}

		shakeCam.startShaking(time);
	}

	public void updatePlayerCam()
	{
		followCam.showPlayerPosRightNow();
	}

	public void teleportPlayerTo(float X, float Y)
	{
		// The coordinates are truncated to whole fields, e.g. 3.7 becomes 3. The particle start is
		// deferred through onPostStart so it runs after the teleport animation trigger.
		GameSC.get().forceRepositionWorldForPlayerToField((long) X, (long) Y);
		FactorySound.factory().playEnterTeleport();
		player1.playAnimationWithTrigger(PlayerTriggerTypes.Teleport);
		TORVOROSyncThread.onPostStart(700, delegate
				{
					player1.startPlayerWithParticle(PlayerParticleTypes.Teleport);
				});
	}

	public void teleportPlayerToCoordinates(float X, float Y)
	{
		GameSC.get().forceRepositionWorldForPlayerToPos(X, Y);
		FactorySound.factory().playEnterTeleport();
		player1.playAnimationWithTrigger(PlayerTriggerTypes.Teleport);
		TORVOROSyncThread.onPostStart(700, delegate
		    {
		        player1.startPlayerWithParticle(PlayerParticleTypes.Teleport);
		    });
	}

	// ==============================================================

	public static Player createAndAttachPlayerTo(Player playerToCreate, int playerID, int diggerSettId)
	{
		return createAndInitPlayer(playerToCreate, playerID, diggerSettId);
	}

	public void restartPlayers(SaveWorld world)
	{
		player1.restartPlayer(world, Vector2.zero);
	}

	public void startPlayers()
	{
		player1.startPlayerWithParticle(PlayerParticleTypes.Teleport);
	}

	public void restartPlayerAfterDeath(SaveWorld world, bool loadFromBase)
	{
		TORVOROBaseAbstract.d("restartPlayerAfterDeath - from base: " + loadFromBase);

		// The existing player object is reinitialized with the saved world's digger. loadFromBase
		// is only logged.
		player1 = createAndInitPlayer(player1, 0, PlayerController.world().diggerSettingsId);

		player1.restartPlayer(world, Vector2.zero);
		GameSC.get().forceRepositionWorldForPlayerToPos(world.diggerPosX, world.diggerPosY);
		player1.playAnimationWithTrigger(PlayerTriggerTypes.Teleport);
		TORVOROSyncThread.onPostStart(700, delegate
				{
					startPlayers();
				});
	}

	private static Player createAndInitPlayer(Player playerToInit, int playerID, int diggerSettId)
	{
		TORVOROBaseAbstract.d("Create a new player model for: " + playerID);
		// Every call renames the given object, e.g. playerID 0 gives "Player_0", then creates and
		// initializes it in that order.
		playerToInit.name = "Player_" + playerID;
		playerToInit.createPlayerAs(playerID, diggerSettId);
		playerToInit.initializePlayer();

		return playerToInit;
	}

	// =============================================================

	public static InGameController get()
	{
		return instance;
	}

	public static Player getPlayer()
	{
		// Returns null when no controller is registered. getGameWorld has no such check.
		if (get() == null)
		{
			return null;
		}
		return get().player1;
	}

	public static GameWorld getGameWorld()
	{
		return get().gameWorld;
	}

	private void Awake()
	{
		// The instance is published before onAwake, so code run during setup can already reach it
		// through get().
		instance = this;
		TORVOROBaseAbstract.d("====== Creating " + GetType().Name + " instance =====");
		onAwake();
	}
}
