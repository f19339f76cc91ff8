/*
 * Controls the in-game scene. onAwake starts the loading screen, creates every game panel, hides
 * the counters and attaches the GAME_ICE world. Each open* method follows the same order: show the
 * counters, make them non-clickable, hide all UI, then create and show one panel. openMap opens
 * nothing and returns null. resume hides the counters, unpauses the game world and shows the game
 * UI. Every frame, Update sets Time.timeScale to 0 while any panel other than the game UI is open.
 * The one exception is the player's dying animation, which keeps the game running.
 */
using System;

using UnityEngine;

public class PhoneSC : UIBaseController {
	protected static PhoneSC instance = null;

	protected override void onAwake() {
		GC.get().startLoadingScreen();
		enableAllUIForCreate();
		setCountersVisibility(false);
		GC.get().attachWorld(SceneType.GAME_ICE);
	}

	public GameGUI getGameUI() {
		return gameUI;
	}

	public override TORVOROGuiPanelInterface openFinish() {
		setCountersVisibility(true);
		// Called without an argument, so canClick is false and the counters cannot be clicked.
		setAsClicable();
		hideAllUI();

		return FinishWorldGUI.create().onShow();
	}

	public override TORVOROGuiPanelInterface openMap() {
		return null;
	}

	public override TORVOROGuiPanelInterface openRespawn() {
		setCountersVisibility(true);
		setAsClicable();
		hideAllUI();
		return RespawnGUI.create().onShow();
	}

	public override TORVOROGuiPanelInterface openShop() {
		setCountersVisibility(true);
		setAsClicable();
		hideAllUI();
		return GameShopUI.create().onShow();
	}

	public override TORVOROGuiPanelInterface openBackpack() {
		setCountersVisibility(true);
		setAsClicable();
		hideAllUI();
		return GameBackpackUI.create().onShow();
	}

	public override TORVOROGuiPanelInterface openUserPanel() {
		setCountersVisibility(true);
		setAsClicable();
		hideAllUI();
		return GameUserUI.create().onShow();
	}

	public override TORVOROGuiPanelInterface openPause() {
		setCountersVisibility(true);
		setAsClicable();
		hideAllUI();
		return PauseGUI.create().onShow();
	}

	public override TORVOROGuiPanelInterface openSettings() {
		setCountersVisibility(true);
		setAsClicable();
		hideAllUI();
		return SettingsGUI.create().onShow();
	}
	
	public override TORVOROGuiPanelInterface openCoins() {
		setCountersVisibility(true);
		setAsClicable();
		hideAllUI();
		return MoneyGUI.create().onShow();
	}

	public override TORVOROGuiPanelInterface openDiamonds() {
		setCountersVisibility(true);
		setAsClicable();
		hideAllUI();
		return GemsGUI.create().onShow().openTab(0);
	}

	public TORVOROGuiPanelInterface openPills() {
		setCountersVisibility(true);
		setAsClicable();
		hideAllUI();
		return GemsGUI.create().onShow().openTab(1);
	}

	public TORVOROGuiPanelInterface openNavigation() {
		setCountersVisibility(true);
		setAsClicable();
		hideAllUI();
		return NavigationGUI.create().onShow();
	}

	public BuildBaseGUI openBuildBase() {
		setCountersVisibility(true);
		setAsClicable();
		hideAllUI();
		return (BuildBaseGUI)BuildBaseGUI.create().onShow();
	}

	/// <summary>
	/// buildBase takes priority over enterBase, and when neither is set the buttons are hidden.
	/// Nothing happens before gameUI or its button script exists.
	/// </summary>
	public override void updateBaseBuildButton(bool buildBase, bool enterBase) {
		if (gameUI == null || gameUI.shopButtonsScript == null)
			return;
		if (buildBase)
			gameUI.shopButtonsScript.showBuildBase();
		else if (enterBase)
			gameUI.shopButtonsScript.showEnterBase();
		else
			gameUI.shopButtonsScript.hide();
	}

	public override void updateTeleportButton(bool teleportBase) {
		if (gameUI == null || gameUI.shopButtonsScript == null)
			return;
		gameUI.shopButtonsScript.showTeleport(teleportBase);
	}

	public override void enableAllUIForCreate() {
		gameUI = GameGUI.create();
		PauseGUI.create().onShow();
		GameShopUI.create().onShow();
		GameBackpackUI.create().onShow();
		// Opens tab 1 and then tab 0, so the panel ends up showing tab 0.
		GameUserUI.create().onShow().openTab(1).openTab(0);
		RespawnGUI.create().onShow();

		gameUI.onShow();
	}

	/// <summary>
	/// Resets input before hiding the windows. The final call reaches gameUI through the static
	/// instance, so gameUI must already exist.
	/// </summary>
	public override void hideAllUI() {
		DiggerInputManager.input().reset();
		hideAllWindows();
		get().getInGameAnimatioController().reset();
	}

	protected override void start() {
		hideAllUI();

		gameUI.onShow();
	}

	protected override void pause() {
		DiggerInputManager.input().reset();
		GC.get().saveGame();
	}

	protected override void restart() {
	}

	protected override void resume() {
		setCountersVisibility(false);
		setAsClicable();

		InGameController.get().pauseResumeGameWorld(false);

		gameUI.onShow();
	}

	protected override void end() {
	}

	public static PhoneSC get() {
		return instance;
	}

	private void Awake() {
		CtrlID = System.Guid.NewGuid().ToString();
		instance = this;
		TORVOROBaseAbstract.d("====== Creating " + GetType ().Name + " instance =====");
		onAwake();
	}

	private void Update() {
		// This runs only while time is above 0.1 and the game UI is not the open panel. It needs
		// InGameController to have a player.
		if (Time.timeScale > 0.1f && !(UIController.getUI ().isGameUIOpened ())) {
			if (InGameController.get () != null && InGameController.getPlayer ().isDyingAnimation) {
				return;
			}
			Time.timeScale = 0;
		}
	}
}
