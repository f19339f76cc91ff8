/*
 * Goes from the city's world-and-digger chooser into the mining scene (build index 2) and back. It
 * covers starting, continuing and restarting a saved game, and the layout of a newly generated
 * world. The helper saveAGameInProgress writes a game to saves/ and waits until it can be read
 * back, which the continue and restart flows depend on. openChooseMap closes the tutorial before
 * tapping the teleport building, because the tutorial dialog comes up on every fresh city start.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class WorldChoiceTests
{
	private static ChoosePlayerAndMapGUI openChooseMap()
	{
		GameRun.closeTutorial();
		GameRun.tapBuilding(BuildingInMapType.BuildingTeleport);
		return ChoosePlayerAndMapGUI.create();
	}

	[Fact]
	public void aPartChosenInTheCityIsPlayedInTheMiningScene()
	{
		GameRun.startCity();
		ChoosePlayerAndMapGUI panel = openChooseMap();
		Assert.True(GameRun.tap(panel.getObjectAt(0).transform, "btnItem"));
		Assert.Equal(0, panel.getSelectedWorldPart());

		Assert.True(GameRun.tap(panel, "btnPlay"));
		// This flow must clear the daily reward window before the digger becomes ready. Tests that
		// stamp the daily reward date with updateDailyRewardLastDate skip this step.
		Assert.True(GameRun.runUntil(() => Object.FindObjectOfType<DailyRewardGUI>() != null, 300));
		Assert.True(GameRun.tap(Object.FindObjectOfType<DailyRewardGUI>().btnRewards[0].gameObject));

		Assert.True(GameRun.runUntil(() => InGameController.getPlayer().isReadyToPlay(), 100));
		Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
		SaveWorld world = PlayerController.world();
		Assert.Equal(0, world.worldPart);
		Assert.Equal(GameProgress.START_DIGGER, world.diggerSettingsId);
		Assert.Equal(world.baseBuildings[0].getWorldPosition(), (Vector2)InGameController.getPlayer().transform.position);
		Assert.True(TORVOROFilesUtils.ExistSave("gameSave", "saves/"));
		Assert.True(UIController.getUI().isGameUIOpened());
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void aDiggerChosenForAPartPlaysItAndTheGamesStatsOpenItsCardInTheCity()
	{
		GameRun.startCity();
		TORVORO.conf().updateDailyRewardLastDate();
		GC.digger(2).unlock();
		ChoosePlayerAndMapGUI panel = openChooseMap();
		Assert.True(GameRun.tap(panel, "btnChangePlayer"));
		Assert.True(GameRun.tap(GameRun.button<BtnOurDiggerScript>(OurDiggerListUI.create(), 2), "btnItem"));
		Assert.True(panel.isUIActive());
		Assert.True(GameRun.tap(panel, "btnPlay"));
		// The player object may not exist yet while the scene loads, so it is null-checked before
		// readiness is polled.
		Assert.True(GameRun.runUntil(() => InGameController.getPlayer() != null && InGameController.getPlayer().isReadyToPlay(), 300));
		Assert.Equal(2, PlayerController.world().diggerSettingsId);

		Assert.True(GameRun.tap(Object.FindObjectOfType<TORVORODialogBase>(), "btnOK"));
		Assert.True(MiningRun.tap("btnUserPanel"));
		GameRun.runUntil(() => false, 3);
		TORVOROGuiPanelInterface stats = GameUserUI.create().getTab(0);
		// The stats tab refuses btnFinishWorld in this fresh game. btnDiggerDetails leaves the
		// mine and opens digger 2's card in the city with no prev or next buttons.
		Assert.False(GameRun.tap(stats, "btnFinishWorld"));
		Assert.True(GameRun.tap(stats, "btnDiggerDetails"));
		Assert.True(GameRun.runUntil(() => SceneManager.GetActiveScene().buildIndex == 1 && Scenes.cityStarted(), 300));
		PlayerCardGUI card = PlayerCardGUI.create();
		Assert.True(card.gameObject.activeSelf);
		Assert.Equal(2, GC.cityDigger().diggerID);
		Assert.False(card.btnPrev.activeSelf || card.btnNext.activeSelf);
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void aLockedPartIsNotChosenAndAGameInProgressIsRestartedOnlyWhenConfirmed()
	{
		GameRun.startCity();
		saveAGameInProgress();
		ChoosePlayerAndMapGUI panel = openChooseMap();
		BtnPartWorldScript locked = panel.getObjectAt(1).GetComponent<BtnPartWorldScript>();
		Assert.True(locked.objLocked.activeSelf);
		// The tap result is not asserted. What matters is that the selection stays on part 0.
		GameRun.tap(locked, "btnItem");
		Assert.Equal(0, panel.getSelectedWorldPart());
		Assert.True(panel.btnContinue.activeSelf);
		// A saved game exists, so the panel offers Continue and the Play button cannot be tapped.
		Assert.False(GameRun.tap(panel, "btnPlay"));

		Assert.True(GameRun.tap(panel, "btnRestart"));
		// NO keeps the save file and Continue. OK below deletes the save, clears
		// PlayerController.world() and brings back Play.
		Assert.True(GameRun.tap(Object.FindObjectOfType<TORVORODialogBase>(), "btnNO"));
		Assert.True(TORVOROFilesUtils.ExistSave("gameSave", "saves/"));
		Assert.True(panel.btnContinue.activeSelf);

		Assert.True(GameRun.tap(panel, "btnRestart"));
		Assert.True(GameRun.tap(Object.FindObjectOfType<TORVORODialogBase>(), "btnOK"));
		Assert.False(TORVOROFilesUtils.ExistSave("gameSave", "saves/"));
		Assert.Null(PlayerController.world());
		Assert.True(panel.btnPlay.activeSelf);
		Assert.False(panel.btnContinue.activeSelf);
	}

	[Fact]
	public void aGameInProgressIsContinuedFromItsSave()
	{
		GameRun.startCity();
		TORVORO.conf().updateDailyRewardLastDate();
		SaveWorld saved = saveAGameInProgress();

		Assert.True(GameRun.tap(openChooseMap(), "btnContinue"));

		Assert.True(GameRun.runUntil(() => InGameController.getPlayer() != null && InGameController.getPlayer().isReadyToPlay(), 300));
		// Continue loads a new SaveWorld object from the file, with the same cells and the saved
		// digger position.
		Assert.NotSame(saved, PlayerController.world());
		Assert.Equal(saved.worldArray, PlayerController.world().worldArray);
		Assert.Equal(new Vector2(saved.diggerPosX, saved.diggerPosY), (Vector2)InGameController.getPlayer().transform.position);
	}

	[Fact]
	public void aNewWorldHasTheSizeAndTheMineralsOfItsPart()
	{
		GameRun.startCity();
		for (int part = 0; part < 2; part++) {
			WorldData data = GameData.getWorldPartFor(part);
			SaveWorld world = WorldRandomizerUtils.newGame((World)0, part, MapWorldType.single_normal, GameProgress.START_DIGGER);
			// Every generated world has 100 * 1000 cells, for parts 0 and 1.
			Assert.Equal(100 * 1000, world.worldArray.Length);
			Dictionary<int, RandomizerData> listed = new Dictionary<int, RandomizerData>();
			foreach (RandomizerData rd in data.availableMinerals) {
				// Minerals and obstacles share one map keyed by cell type. An obstacle with the
				// same type replaces the mineral entry.
				listed[rd.typeOfDataForMap] = rd;
			}
			foreach (RandomizerData rd in data.availableObstacles) {
				listed[rd.typeOfDataForMap] = rd;
			}
			HashSet<int> found = new HashSet<int>();
			for (int i = 0; i < world.worldArray.Length; i++) {
				int cell = world.worldArray[i];
				// Cells are stored row by row, so the row is the index divided by xSize. For
				// example, i = 2 * xSize + 5 is row 2, column 5.
				int depth = i / world.xSize;
				if (depth == 0) {
					Assert.True(cell == (int)MineralType.MineralEmpty || cell == (int)MineralType.MineralBaseEmpty);
				}
				RandomizerData rd;
				if (listed.TryGetValue(cell, out rd)) {
					// A listed type may appear only strictly between its fromDepth and toDepth.
					// Any other cell must be one of the fixed non-random types.
					Assert.InRange(depth, rd.fromDepth + 1, rd.toDepth - 1);
					found.Add(cell);
				} else {
					Assert.Contains((MineralType)cell, new MineralType[] { MineralType.MineralEmpty, MineralType.MineralGroundOnly, MineralType.MineralBaseEmpty, MineralType.MineralImmortal_Base, MineralType.Mineral_Special_Treasure_6 });
				}
			}
			// Each listed mineral and obstacle type must occur at least once in the generated
			// world.
			Assert.Equal(listed.Count, found.Count);
		}
	}

	private static SaveWorld saveAGameInProgress()
	{
		PlayerController.get().newGame((World)0, 0, MapWorldType.single_normal, GameProgress.START_DIGGER);
		PlayerController.get().save();
		// The load is polled for up to 60 steps until the saved file reads back as non-null, since
		// the save may not be on disk right after save() returns.
		Assert.True(GameRun.runUntil(() => TORVOROFilesUtils.Load<SaveWorld>("gameSave", "saves/") != null, 60));
		return PlayerController.world();
	}
}
