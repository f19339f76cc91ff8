/*
 * Controls the game scene. Start waits a delay of 100, and startNewGame then starts the UI and
 * restarts players for the current world. After a further delay of 50 it stops the loading screen
 * and calls gameStarted. If a daily reward can be opened, the game UI is hidden and the rewards
 * are shown first, and the game starts only after they are taken and the reward date is updated.
 * The reposition methods move the player to a world position and rebuild the world around it.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;

public class GameSC : ZalveTixSceneController {
	protected static GameSC instance = null;

	private void gameStarted() {
		if (DailyRewardGUI.checkIfWeCanOpen()) {
			TORVOROGuiPanelInterface.hideIfExist("GameUI");
			// initAndStartGame runs only from this callback, so the players do not start while the
			// reward dialog is open.
			DailyRewardGUI.show3RandomRewards(true, delegate {
				TORVORO.conf().updateDailyRewardLastDate();
				initAndStartGame();
			});
		} else
			initAndStartGame();
	}

	private void initAndStartGame() {
		InGameController.get().initDelegatesAndRecountDiggerSettings();
		InGameController.get().startPlayers();
		UIController.getUI().resumeGame();

		TutorialController.get().showGameTutorial();
	}

	public override void hideAllUI() {
	}

	public static GameSC get() {
		return instance;
	}

	private void Awake() {
		CtrlID = System.Guid.NewGuid().ToString();
		instance = this;
		TORVOROBaseAbstract.d("====== Creating " + GetType ().Name + " instance =====");
		onAwake();
	}

	private void Start() {
		TORVOROThread.onPostStart(this, 100, delegate {
			startNewGame();
		});
	}

	private void startNewGame() {
		// An exception anywhere in the startup calls is logged and not rethrown.
		try {
			UIController.getUI().startGame();
			InGameController.get().restartPlayers(PlayerController.world());
			TORVOROSyncThread.onPostStart(50, delegate {
				GC.get().stopLoadingScreen();
				gameStarted();
			});
		} catch (Exception e) {
			TORVOROBaseAbstract.exc(e);
		}
	}

	/// <summary>
	/// Centres x in its field and places y at the negated field row. For example, field (3, 2) with
	/// a box size of (1, 1) gives position (3.5, -2).
	/// </summary>
	public void forceRepositionWorldForPlayerToField(long fieldX, long fieldY) {
		double posX = (double)fieldX * GC.worldBoxSize.x + GC.worldBoxSize.x * 0.5;
		double posY = (double)(-fieldY) * GC.worldBoxSize.y;
		forceRepositionWorldForPlayerToPos(posX, posY);
	}

	public void forceRepositionWorldForPlayerToPos(double posX, double posY) {
		Player player = InGameController.getPlayer();
		// The player is put into waitForMapUpdate mode before it is moved, and the camera is
		// updated right after the move.
		player.waitForMapUpdate(true);
		player.gameObject.transform.position = new Vector3((float)posX, (float)posY, player.gameObject.transform.position.z);
		InGameController.get().updatePlayerCam();
		InGameController.getGameWorld().movableObject = player.gameObject.transform;

		// The position is reapplied between two repositionWorld calls, so the second pass runs
		// with the player exactly at the target.
		InGameController.getGameWorld().repositionWorld();
		player.gameObject.transform.position = new Vector3((float)posX, (float)posY, player.gameObject.transform.position.z);
		InGameController.getGameWorld().repositionWorld();
	}

	protected override void onAwake() {
	}
}
