/*
 * Controls the city scene. It creates every city panel when the scene wakes, hides them all at
 * start, and then opens what GC.get().needToOpenInCity asks for before resetting that request to
 * DEFAULT. A tapped building goes through openFromCity, which picks a panel, shows an ad, hides
 * the city UI and re-shows it when the panel returns. The top counters are shown or hidden with an
 * animation through setAsVisible. Each open* method hides all UI first, and only openChooseMap,
 * openSettings and openCity leave the counters hidden. get() returns the instance stored by the
 * most recent Awake.
 */
using UnityEngine;

public class CitySC : ZalveTixSceneController {
	protected static CitySC instance = null;

	public Animator counterAnimator;
	public TORVOROCounterScript[] counters;
	public CityMovableCameraScript movableCameraScript;
	/// <summary>
	/// Set to false while a panel is opening or the unavailable dialog is shown. A delayed callback
	/// sets it back to true after a delay of 200.
	/// </summary>
	[HideInInspector]
	public bool isUnlockedOpeningUI = true;

	private CityGUI cityUI = null;

	public void refreshCounters() {
		for (int i = 0; i < counters.Length; ++i ) {
			counters[i].updateValue();
		}
	}

	private void playCounterAnimator(bool areVisible) {
		if (areVisible)
			counterAnimator.Play("GlobalCountersShowAnim", 0, 0.0f);
		else
			counterAnimator.Play("GlobalCountersHideAnim", 0, 0.0f);
	}

	public void setAsVisible(bool isVisible) {
		// Reads the first counter, so at least one counter must be assigned. The value is taken
		// before the loop changes it.
		bool wasVisible = counters[0].gameObject.activeSelf;

		for (int i = 0; i < counters.Length; ++i ) {
			counters[i].gameObject.SetActive(isVisible);
			counters[i].clicable = false;
			counters[i].createCounterScript();
		}
		// The show animation plays only when the counters go from hidden to visible, while the
		// hide animation plays on every hide call.
		if (isVisible) {
			if (wasVisible != isVisible)
				playCounterAnimator(isVisible);
		} else
			playCounterAnimator(isVisible);
		refreshCounters();
	}

	/// <summary>
	/// Every check must pass. It returns false when the city UI is missing or inactive, when an ad
	/// is open, or when the tutorial blocks camera movement.
	/// </summary>
	public bool canMoveCamera() {
		if (cityUI == null || !cityUI.isActiveAndEnabled)
			return false;
		if (GameAds.get().isAdsVisibleOrOpen())
			return false;
		if (!TutorialController.get().allowMoveCamera)
			return false;
		return cityUI.isUIActive();
	}

	public void moveCamTo(float newPosX, AdsDelegateEndAds finishDelegate) {
		movableCameraScript.scrollCameraTo(newPosX, finishDelegate);
	}

	public void onClickedOpenActiveDigger() {
		GC.get().showGameAds(delegate {
			cityUI.onClickOpenActiveDigger();
		});
	}

	/// <summary>
	/// Blacksmith and Mine leave toOpenView null and so return at the null check. The chosen open*
	/// call has already hidden all UI before the ad is shown.
	/// </summary>
	public void openFromCity(BuildingInMapType openID) {
		if (!cityUI.isUIActive())
			return;
		TORVOROGuiPanelInterface toOpenView = null;
		switch (openID) {
		case BuildingInMapType.BuildingGemsStore:	toOpenView = openDiamonds();	break;
		case BuildingInMapType.BuildingActionsUpgrades: toOpenView = openItems();	break;

		case BuildingInMapType.BuildingBlacksmith:	break;
		case BuildingInMapType.BuildingMarketplace:toOpenView = openDiggers();		break;
			
		case BuildingInMapType.BuildingMine:	break;
		case BuildingInMapType.BuildingTeleport:toOpenView = openChooseMap();		break;
		case BuildingInMapType.BuildingWorkshop:toOpenView = openOurDiggers();		break;
		// This case shows a work-in-progress dialog and blocks opening for the short delay without
		// opening any panel.
		case BuildingInMapType.BuildingUnavalable:
			DialogUtils.showDialogYes(null, TORVOROLoc.Get("cityui_text_working_in_progress"));
			isUnlockedOpeningUI = false;
			TORVOROThread.onPostStart(this, 200, delegate {
				isUnlockedOpeningUI = true;
			});
			return;
		default:
			return;
		}

		if (toOpenView == null)
			return;

		GC.get().showGameAds(delegate {
			isUnlockedOpeningUI = false;
			FactorySound.factory().playClickButton();
			TORVOROThread.onPostStart(this, 200, delegate {
				isUnlockedOpeningUI = true;
			});
			cityUI.onHide();
			// When the opened panel returns, with any dialog id or button, the city UI is shown
			// again.
			toOpenView.setDelegateWithReturn(delegate(int dialogId, TORVORODialogButtonType dialog, System.Object returnObj) {
				cityUI.onShow();
			});
		});
	}

	protected override void onAwake() {
		// The loading screen started here is stopped in start, either directly or from its delayed
		// callback.
		GC.get().startLoadingScreen();
		enableAllUIForCreate();
	}

	public override void enableAllUIForCreate() {
		// Each panel is created and shown once here, and start hides them again through hideAllUI.
		cityUI = CityGUI.create();

		ChoosePlayerAndMapGUI.create().onShow();

		PlayerListGUI.create().onShow();
		OurDiggerListUI.create().onShow();

		MoneyGUI.create().onShow();
		GemsGUI.create().onShow();

		PlayerCardGUI.create().onShow();
		RewardGUI.create().onShow();
		UpgradeItemsGUI.create().onShow();
	}

	public override void hideAllUI() {
		if (cityUI != null)
			cityUI.onHide();
		TORVOROGuiPanelInterface.hideAllIfExist();
	}

	/// <summary>
	/// Saves and hides all UI, then resets Time.timeScale to 1 so the city runs even if the
	/// previous scene left it paused.
	/// </summary>
	protected override void start() {
		GC.get().saveGame();
		hideAllUI();
		refreshCounters();
		Time.timeScale = 1;

		switch(GC.get().needToOpenInCity) {
		case ToOpenInCityIds.ACTIVE_PLAYER_CARD:
			cityUI.onClickOpenActiveDigger();
			break;
		case ToOpenInCityIds.FINISHED_WORLD_NEW_MAP:
			cityUI.onClickNextNewGame();
			break;
		case ToOpenInCityIds.AUTO_LOAD_MAP:
			cityUI.onClickContinue();
			break;
		// In this case the city UI and counters stay hidden until the ad callback decides between
		// the tutorial, the rate dialog and the city UI.
		case ToOpenInCityIds.OPEN_ADS:
			cityUI.onHide();
			get().setAsVisible(false);
			TORVOROOurAds.ads().showAds(delegate {
				TORVOROBaseAbstract.i("Starting City UI from Ads");
				cityUI.onHide();

				if (TutorialController.get().showCityTutorial()) {
					get().setAsVisible(false);
				} else if (!checkIfWeCanShowRateDialog())
					cityUI.onShow();
			});
			break;
		default:
			// The default path runs after a delay of 50 and resets the request and the loading
			// screen inside the callback. It returns here so the shared lines after the switch do
			// not run as well.
			TORVOROThread.onPostStart(this, 50, delegate {
				TORVOROBaseAbstract.i("Starting City UI");
				GC.get().stopLoadingScreen();
				GC.get().needToOpenInCity = ToOpenInCityIds.DEFAULT;
				cityUI.onHide();
				get().setAsVisible(false);
				if (!checkIfWeCanShowRateDialog())
					cityUI.onShow();
			});
			return;
		}
		// Only the non-default cases reach this point, and they stop loading and clear the request
		// at once.
		GC.get().stopLoadingScreen();
		GC.get().needToOpenInCity = ToOpenInCityIds.DEFAULT;
	}

	protected override void pause() {
		Time.timeScale = 1;
		GC.get().saveConfig();
	}

	/// <summary>
	/// Returns true when the rate dialog was shown, and the city UI then reappears only after that
	/// dialog closes. Showing the dialog also records its date and saves the config.
	/// </summary>
	private bool checkIfWeCanShowRateDialog() {
		if (!TORVORO.conf().canShowRateDialog())
			return false;
		cityUI.onHide();
		GC.get().showRateAppDialog(delegate {
			cityUI.onShow();
		});
		TORVORO.conf().updateLastShowRateDialogDate();
		GC.get().saveConfig();
		return true;
	}

	public ChoosePlayerAndMapGUI openChooseMap() {
		hideAllUI();
		setAsVisible(false);

		ChoosePlayerAndMapGUI toReturn = ChoosePlayerAndMapGUI.create();
		toReturn.onShow();
		// Set after onShow and before the current map is marked active.
		toReturn.removeDelegatesOnHide = false;
		toReturn.showCurrentMapAsActive();
		return toReturn;
	}

	public TORVOROGuiPanelInterface openSettings() {
		hideAllUI();
		setAsVisible(false);

		return SettingsGUI.create().onShow().openTab(0);
	}

	public TORVOROGuiPanelInterface openDiamonds() {
		hideAllUI();
		setAsVisible(true);

		return GemsGUI.create().onShow().openTab(0);
	}

	public TORVOROGuiPanelInterface openMoney() {
		hideAllUI();
		setAsVisible(true);

		return MoneyGUI.create().onShow();
	}

	public TORVOROGuiPanelInterface openPills() {
		hideAllUI();
		setAsVisible(true);

		return GemsGUI.create().onShow().openTab(1);
	}

	public PlayerCardGUI openPlayerCard() {
		hideAllUI();
		setAsVisible(true);
		return (PlayerCardGUI)PlayerCardGUI.create().onShow().openTab(0);
	}

	/// <summary>
	/// Creates the panel without calling onShow, unlike openPlayerCard.
	/// </summary>
	public PlayerCardGUI getPlayerCard() {
		return PlayerCardGUI.create();
	}

	public RewardGUI openRewards() {
		hideAllUI();
		setAsVisible(true);
		return (RewardGUI)RewardGUI.create().onShow();
	}
	
	public UpgradeItemsGUI openItems() {
		hideAllUI();
		setAsVisible(true);
		return (UpgradeItemsGUI)UpgradeItemsGUI.create().onShow();
	}

	public PlayerListGUI openDiggers() {
		hideAllUI();
		setAsVisible(true);

		return (PlayerListGUI)PlayerListGUI.create().onShow();
	}

	public CityGUI openCity() {
		hideAllUI();
		setAsVisible(false);
		return (CityGUI)(cityUI.onShow());
	}

	public OurDiggerListUI openOurDiggers() {
		hideAllUI();
		setAsVisible(true);
		return (OurDiggerListUI)OurDiggerListUI.create().onShow();
	}

	public static CitySC get() {
		return instance;
	}

	private void Awake() {
		// Gives each controller instance its own GUID as CtrlID.
		CtrlID = System.Guid.NewGuid().ToString();
		instance = this;
		TORVOROBaseAbstract.d("====== Creating " + GetType ().Name + " instance =====");
		onAwake();
	}
}
