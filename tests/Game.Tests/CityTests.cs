using System;
using UnityEngine;
using Xunit;

public class CityTests
{
	private static void tap(BuildingInMapType building)
	{
		GameObject go = GameObject.Find(building.ToString());
		go.SendMessage("OnMouseDown");
		go.SendMessage("OnMouseUp");
		go.SendMessage("OnMouseUpAsButton");
	}

	[Fact]
	public void tappedBuildingsOpenTheirPanelsWithTheCountersAndClosingReturnsToTheCity()
	{
		GameRun.startCity();
		GameRun.closeTutorial();
		GUtils.changeValueFor(GameIds.Ico_Coins, 12345);
		GUtils.changeValueFor(GameIds.Ico_Diamonds, 77);
		GUtils.changeValueFor(GameIds.Ico_Pills, 3);
		GUtils.changeValueFor(GameIds.Ico_Wood, 2500000);

		var opened = new (BuildingInMapType, Type)[] {
			(BuildingInMapType.BuildingMarketplace, typeof(PlayerListGUI)),
			(BuildingInMapType.BuildingWorkshop, typeof(OurDiggerListUI)),
			(BuildingInMapType.BuildingGemsStore, typeof(GemsGUI)),
			(BuildingInMapType.BuildingActionsUpgrades, typeof(UpgradeItemsGUI)),
			(BuildingInMapType.BuildingTeleport, typeof(ChoosePlayerAndMapGUI)),
		};
		foreach (var (building, panelType) in opened) {
			tap(building);
			TORVOROGuiPanelInterface panel = (TORVOROGuiPanelInterface)UnityEngine.Object.FindObjectOfType(panelType);
			Assert.True(panel != null && (panel.isUIActive() || panel.getTab(panel.getOpenedTab()).isUIActive()), building + " did not open " + panelType.Name);
			Assert.False(CityGUI.create().gameObject.activeSelf);
			Assert.Equal(building != BuildingInMapType.BuildingTeleport, CitySC.get().counters[0].gameObject.activeSelf);
			panel.onClickClose();
			Assert.True(CityGUI.create().isUIActive(), "closing " + panelType.Name + " did not return to the city");
			Assert.False(CitySC.get().counters[0].gameObject.activeSelf);
		}
		tap(BuildingInMapType.BuildingMine);
		tap(BuildingInMapType.BuildingBlacksmith);
		Assert.True(CityGUI.create().isUIActive());

		Assert.Equal("12K", CitySC.get().counters[0].lValue.text);
		Assert.Equal("77", CitySC.get().counters[1].lValue.text);
		Assert.Equal("3", CitySC.get().counters[2].lValue.text);
		Assert.Equal("2M", CitySC.get().counters[3].lValue.text);
		Assert.Equal("12K", CityGUI.create().moneyCounter.lValue.text);
		Assert.Equal("77", CityGUI.create().diamondCounter.lValue.text);
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void tapsAreIgnoredUnderAnotherViewAndTheUnfinishedBuildingOnlyShowsANotice()
	{
		GameRun.startCity();
		tap(BuildingInMapType.BuildingMarketplace);
		Assert.False(PlayerListGUI.create().gameObject.activeSelf);
		GameRun.closeTutorial();

		tap(BuildingInMapType.BuildingUnavalable);
		TORVORODialogBase notice = UnityEngine.Object.FindObjectOfType<TORVORODialogBase>();
		Assert.Equal(TORVOROLoc.Get("cityui_text_working_in_progress"), notice.lMessage.text);
		Assert.False(CitySC.get().isUnlockedOpeningUI);
		notice.onClickedOK();
		CityGUI.create().onClickDiggers();
		Assert.False(PlayerListGUI.create().gameObject.activeSelf);

		Assert.True(GameRun.runUntil(() => CitySC.get().isUnlockedOpeningUI, 30));
		Assert.True(CityGUI.create().isUIActive());
		CityGUI.create().onClickDiggers();
		Assert.True(PlayerListGUI.create().isUIActive());
		Assert.False(CitySC.get().canMoveCamera());
	}

	[Fact]
	public void theCameraScrollsToItsTargetOnlyWhileTheCityIsShown()
	{
		GameRun.startCity();
		Assert.False(CitySC.get().canMoveCamera());
		GameRun.closeTutorial();
		Assert.True(CitySC.get().canMoveCamera());

		Transform camera = CitySC.get().movableCameraScript.transform;
		Assert.Equal(0f, camera.position.x, 3);
		bool arrived = false;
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
		TORVORO.conf().timeLastShowRateDialog -= TORVOROSavableGameConfig.SECONDS_IN_DAY;
		GC.get().saveConfig();

		GameRun.startCity(false);
		TORVORODialogBase rate = UnityEngine.Object.FindObjectOfType<TORVORODialogBase>();
		Assert.Equal("Prefab/Dialogs/DialogRate", rate.name);
		Assert.False(CityGUI.create().gameObject.activeSelf);
		long diamonds = GC.game().diamonds;
		rate.onClickedOK();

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
		drag(700, 600);
		Assert.Equal(0f, camera.position.x, 3);

		GameRun.closeTutorial();
		drag(700, 600);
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
		Input.setTouches();
	}
}
