using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class WorldChoiceTests
{
	[Fact]
	public void aPartChosenInTheCityIsPlayedInTheMiningScene()
	{
		GameRun.startCity();
		ChoosePlayerAndMapGUI panel = CitySC.get().openChooseMap();
		panel.getObjectAt(0).GetComponent<BtnPartWorldScript>().onClickedButton();
		Assert.Equal(0, panel.getSelectedWorldPart());
		Assert.True(panel.btnPlay.activeSelf);

		panel.onClickedLetsPlay();
		Assert.True(GameRun.runUntil(() => Object.FindObjectOfType<DailyRewardGUI>() != null, 300));
		Object.FindObjectOfType<DailyRewardGUI>().btnRewards[0].onClickedButton();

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
	public void aLockedPartIsNotChosenAndAGameInProgressIsRestartedOnlyWhenConfirmed()
	{
		GameRun.startCity();
		saveAGameInProgress();
		ChoosePlayerAndMapGUI panel = CitySC.get().openChooseMap();
		BtnPartWorldScript locked = panel.getObjectAt(1).GetComponent<BtnPartWorldScript>();
		Assert.True(locked.objLocked.activeSelf);
		locked.onClickedButton();
		Assert.Equal(0, panel.getSelectedWorldPart());
		Assert.True(panel.btnContinue.activeSelf);
		Assert.False(panel.btnPlay.activeSelf);

		panel.onClickedRestartGame();
		Object.FindObjectOfType<TORVORODialogBase>().onClickedNO();
		Assert.True(TORVOROFilesUtils.ExistSave("gameSave", "saves/"));
		Assert.True(panel.btnContinue.activeSelf);

		panel.onClickedRestartGame();
		Object.FindObjectOfType<TORVORODialogBase>().onClickedOK();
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

		CitySC.get().openChooseMap().onClickedContinue();

		Assert.True(GameRun.runUntil(() => InGameController.getPlayer() != null && InGameController.getPlayer().isReadyToPlay(), 300));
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
			Assert.Equal(100 * 1000, world.worldArray.Length);
			Dictionary<int, RandomizerData> listed = new Dictionary<int, RandomizerData>();
			foreach (RandomizerData rd in data.availableMinerals) {
				listed[rd.typeOfDataForMap] = rd;
			}
			foreach (RandomizerData rd in data.availableObstacles) {
				listed[rd.typeOfDataForMap] = rd;
			}
			HashSet<int> found = new HashSet<int>();
			for (int i = 0; i < world.worldArray.Length; i++) {
				int cell = world.worldArray[i];
				int depth = i / world.xSize;
				if (depth == 0) {
					Assert.True(cell == (int)MineralType.MineralEmpty || cell == (int)MineralType.MineralBaseEmpty);
				}
				RandomizerData rd;
				if (listed.TryGetValue(cell, out rd)) {
					Assert.InRange(depth, rd.fromDepth + 1, rd.toDepth - 1);
					found.Add(cell);
				} else {
					Assert.Contains((MineralType)cell, new MineralType[] { MineralType.MineralEmpty, MineralType.MineralGroundOnly, MineralType.MineralBaseEmpty, MineralType.MineralImmortal_Base, MineralType.Mineral_Special_Treasure_6 });
				}
			}
			Assert.Equal(listed.Count, found.Count);
		}
	}

	private static SaveWorld saveAGameInProgress()
	{
		PlayerController.get().newGame((World)0, 0, MapWorldType.single_normal, GameProgress.START_DIGGER);
		PlayerController.get().save();
		Assert.True(GameRun.runUntil(() => TORVOROFilesUtils.Load<SaveWorld>("gameSave", "saves/") != null, 60));
		return PlayerController.world();
	}
}
