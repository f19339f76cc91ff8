/*
 * Taps through the city screen: each counter, button and building must open its panel, and closing
 * that panel must bring the city back. shown accepts a panel that is active itself or whose opened
 * tab is active. Further tests cover taps ignored under another view or while panel opening is
 * locked, camera scrolling only while the city is shown, the rate dialog a day later, and a finger
 * drag moving the camera. drag feeds the Began, Moved and Ended touch phases one frame each.
 */
using System;
using UnityEngine;
using Xunit;

public class CityTests
{
	private static TORVOROGuiPanelInterface shown(Type panelType, string tapped)
	{
		TORVOROGuiPanelInterface panel = (TORVOROGuiPanelInterface)UnityEngine.Object.FindObjectOfType(panelType);
		// The failure message names both the tapped control and the panel type.
		Assert.True(panel != null && (panel.isUIActive() || panel.getTab(panel.getOpenedTab()).isUIActive()), tapped + " did not open " + panelType.Name);
		return panel;
	}


	[Fact]
	public void tappedButtonsAndBuildingsOpenTheirPanelsWithTheCountersAndClosingReturnsToTheCity()
	{
		GameRun.startCity();
		GameRun.closeTutorial();
		// These balances test the shortened counters at the end: 12345 shows as 12K and 2500000 as
		// 2M.
		GUtils.changeValueFor(GameIds.Ico_Coins, 12345);
		GUtils.changeValueFor(GameIds.Ico_Diamonds, 77);
		GUtils.changeValueFor(GameIds.Ico_Pills, 3);
		GUtils.changeValueFor(GameIds.Ico_Wood, 2500000);
		CityGUI city = CityGUI.create();

		var buttons = new (string, Type)[] {
			("moneyCounter", typeof(MoneyGUI)),
			("diamondCounter", typeof(GemsGUI)),
			("btnPills", typeof(GemsGUI)),
			("btnDiggers", typeof(PlayerListGUI)),
			("btnOurDiggers", typeof(OurDiggerListUI)),
			("btnItems", typeof(UpgradeItemsGUI)),
			("btnRewards", typeof(RewardGUI)),
			("btnSettings", typeof(SettingsGUI)),
			("btnUserPlayerPanel", typeof(UserPlayerGUI)),
		};
		foreach (var (button, panelType) in buttons) {
			Assert.True(GameRun.tap(city, button));
			Assert.True(GameRun.tap(shown(panelType, button), "btnClose"));
			Assert.True(city.isUIActive(), "closing " + panelType.Name + " did not return to the city");
		}

		var opened = new (BuildingInMapType, Type)[] {
			(BuildingInMapType.BuildingMarketplace, typeof(PlayerListGUI)),
			(BuildingInMapType.BuildingWorkshop, typeof(OurDiggerListUI)),
			(BuildingInMapType.BuildingGemsStore, typeof(GemsGUI)),
			(BuildingInMapType.BuildingActionsUpgrades, typeof(UpgradeItemsGUI)),
			(BuildingInMapType.BuildingTeleport, typeof(ChoosePlayerAndMapGUI)),
		};
		foreach (var (building, panelType) in opened) {
			GameRun.tapBuilding(building);
			TORVOROGuiPanelInterface panel = shown(panelType, building.ToString());
			Assert.False(city.gameObject.activeSelf);
			// The top counter bar shows while a building's panel is open, except for the
			// teleport's panel. Closing the panel hides the bar again.
			Assert.Equal(building != BuildingInMapType.BuildingTeleport, CitySC.get().counters[0].gameObject.activeSelf);
			Assert.True(GameRun.tap(panel, "btnClose"));
			Assert.True(city.isUIActive(), "closing " + panelType.Name + " did not return to the city");
			Assert.False(CitySC.get().counters[0].gameObject.activeSelf);
		}
		// Mine and Blacksmith open no panel here, so the city stays active.
		GameRun.tapBuilding(BuildingInMapType.BuildingMine);
		GameRun.tapBuilding(BuildingInMapType.BuildingBlacksmith);
		Assert.True(city.isUIActive());

		Assert.Equal("12K", CitySC.get().counters[0].lValue.text);
		Assert.Equal("77", CitySC.get().counters[1].lValue.text);
		Assert.Equal("3", CitySC.get().counters[2].lValue.text);
		Assert.Equal("2M", CitySC.get().counters[3].lValue.text);
		Assert.Equal("12K", city.moneyCounter.lValue.text);
		Assert.Equal("77", city.diamondCounter.lValue.text);
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void tapsAreIgnoredUnderAnotherViewAndTheUnfinishedBuildingOnlyShowsANotice()
	{
		GameRun.startCity();
		// Before the tutorial is closed, a building tap opens nothing.
		GameRun.tapBuilding(BuildingInMapType.BuildingMarketplace);
		Assert.False(PlayerListGUI.create().gameObject.activeSelf);
		GameRun.closeTutorial();

		// The unavailable building only shows a work-in-progress notice and leaves panel opening
		// locked.
		GameRun.tapBuilding(BuildingInMapType.BuildingUnavalable);
		TORVORODialogBase notice = UnityEngine.Object.FindObjectOfType<TORVORODialogBase>();
		Assert.Equal(TORVOROLoc.Get("cityui_text_working_in_progress"), notice.lMessage.text);
		Assert.False(CitySC.get().isUnlockedOpeningUI);
		Assert.True(GameRun.tap(notice, "btnOK"));
		// While opening is locked, the Diggers tap is taken but its panel does not open.
		Assert.True(GameRun.tap(CityGUI.create(), "btnDiggers"));
		Assert.False(PlayerListGUI.create().gameObject.activeSelf);

		// Opening unlocks within 30 steps. After that Diggers opens its panel, the camera cannot
		// move, and other city buttons do not take taps.
		Assert.True(GameRun.runUntil(() => CitySC.get().isUnlockedOpeningUI, 30));
		Assert.True(CityGUI.create().isUIActive());
		Assert.True(GameRun.tap(CityGUI.create(), "btnDiggers"));
		Assert.True(PlayerListGUI.create().isUIActive());
		Assert.False(CitySC.get().canMoveCamera());
		Assert.False(GameRun.tap(CityGUI.create(), "btnItems"));
	}

	[Fact]
	public void theCameraScrollsToItsTargetOnlyWhileTheCityIsShown()
	{
		GameRun.startCity();
		// The camera cannot move until the tutorial is closed.
		Assert.False(CitySC.get().canMoveCamera());
		GameRun.closeTutorial();
		Assert.True(CitySC.get().canMoveCamera());

		Transform camera = CitySC.get().movableCameraScript.transform;
		Assert.Equal(0f, camera.position.x, 3);
		bool arrived = false;
		// moveCamTo calls the delegate when the camera reaches x -3, after which it is no longer
		// moving.
		CitySC.get().moveCamTo(-3f, delegate { arrived = true; });
		Assert.True(GameRun.runUntil(() => arrived, 30), "the camera did not reach its target");
		Assert.Equal(-3f, camera.position.x, 3);
		Assert.False(CityMovableCameraScript.isMoving);
	}

	[Fact]
	public void aReturningPlayerADayLaterIsAskedToRateAndRatingPaysOnce()
	{
		GameRun.startCity();
		GameRun.closeTutorial();
		// Moving the last rate-dialog time back one day, then saving the config, makes the next
		// start show the rate dialog.
		TORVORO.conf().timeLastShowRateDialog -= TORVOROSavableGameConfig.SECONDS_IN_DAY;
		GC.get().saveConfig();

		GameRun.startCity(false);
		TORVORODialogBase rate = UnityEngine.Object.FindObjectOfType<TORVORODialogBase>();
		Assert.Equal("Prefab/Dialogs/DialogRate", rate.name);
		Assert.False(CityGUI.create().gameObject.activeSelf);
		long diamonds = GC.game().diamonds;
		Assert.True(GameRun.tap(rate, "btnOK"));

		// Rating pays diamondRateToAdd (30 if the key is missing), brings the city back and blocks
		// the dialog from showing again.
		Assert.Equal(diamonds + TORVORO.data().getInt("diamondRateToAdd", 30), GC.game().diamonds);
		Assert.True(CityGUI.create().isUIActive());
		Assert.False(TORVORO.conf().canShowRateDialog());
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void aFingerDraggedAcrossTheCityMovesTheCameraOnceTheTutorialIsClosed()
	{
		GameRun.startCity();
		Transform camera = CitySC.get().movableCameraScript.transform;
		// Before the tutorial is closed, a drag leaves the camera at 0.
		drag(700, 600);
		Assert.Equal(0f, camera.position.x, 3);

		GameRun.closeTutorial();
		drag(700, 600);
		// Dragging 100 pixels left, from 700 to 600, moves the camera 0.8 to the right.
		Assert.Equal(0.8f, camera.position.x, 3);
		Assert.Equal(0, Engine.exceptionCount);
	}

	private static void drag(float fromX, float toX)
	{
		Input.setTouches(new Touch { phase = TouchPhase.Began, position = new Vector2(fromX, 300) });
		Engine.runFrame();
		Input.setTouches(new Touch { phase = TouchPhase.Moved, position = new Vector2(toX, 300) });
		Engine.runFrame();
		Input.setTouches(new Touch { phase = TouchPhase.Ended, position = new Vector2(toX, 300) });
		Engine.runFrame();
		// Clears the touches, so later frames see no finger.
		Input.setTouches();
	}
}
