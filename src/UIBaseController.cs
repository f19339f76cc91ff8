using UnityEngine;

/// <summary>
/// Base class for the in-game scene controllers. It holds the game panel, an optional container for
/// the counters, and the counters themselves. It declares the buttons and open* panels that each
/// scene must provide. Its helpers report whether the game panel is active, hide every window, and
/// show, refresh or hide the counters.
/// </summary>
public abstract class UIBaseController : ZalveTixSceneController {
	protected GameGUI gameUI;
	public GameObject globalUIObj;
	public TORVOROCounterScript[] counters;

	public abstract void updateBaseBuildButton(bool buildBase, bool enterBase);
	public abstract void updateTeleportButton(bool teleportBase);
	
	public abstract TORVOROGuiPanelInterface openBackpack();
	public abstract TORVOROGuiPanelInterface openUserPanel();
	public abstract TORVOROGuiPanelInterface openShop();
	public abstract TORVOROGuiPanelInterface openMap();
	public abstract TORVOROGuiPanelInterface openPause();
	public abstract TORVOROGuiPanelInterface openRespawn();
	public abstract TORVOROGuiPanelInterface openSettings();
	public abstract TORVOROGuiPanelInterface openDiamonds();
	public abstract TORVOROGuiPanelInterface openCoins();
	public abstract TORVOROGuiPanelInterface openFinish();

	public bool isGameUIOpened() {
		// Returns false both before gameUI is created and while it is inactive.
		if (gameUI == null || !gameUI.isActiveAndEnabled)
			return false;
		return true;
	}

	protected void hideAllWindows() {
		if (gameUI != null)
			gameUI.onHide();
		TORVOROGuiPanelInterface.hideAllIfExist();
	}

	public bool canWePlay() {
		// Unlike isGameUIOpened, this assumes gameUI has already been created.
		if (gameUI.isActiveAndEnabled)
			return true;
		return false;
	}

	public InGameAnimControllerScript getInGameAnimatioController() {
		return gameUI.inGameAnimations;
	}

	public void refreshCounters() {
		for (int i = 0; i < counters.Length; ++i ) {
			counters[i].updateValue();
		}
	}

	/// <summary>
	/// Activates every counter, sets clicable to canClick (false unless one is passed), rebuilds
	/// its script, and then refreshes all values.
	/// </summary>
	public void setAsClicable(bool canClick = false) {
		for (int i = 0; i < counters.Length; ++i ) {
			counters[i].gameObject.SetActive(true);
			counters[i].clicable = canClick;
			counters[i].createCounterScript();
		}
		refreshCounters();
	}

	public void setCountersVisibility(bool areVisible) {
		// The container is optional. Values are refreshed only when the counters are being shown.
		if (globalUIObj != null)
			globalUIObj.SetActive(areVisible);
		if (areVisible)
			refreshCounters();
	}
}
