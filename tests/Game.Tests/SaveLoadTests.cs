/*
 * Tests persistence from several sides. Progress saved by one game manager is read back by a new
 * one, and a config file round-trips while a broken one is treated as a first open. An online load
 * fails for a signed-out player without touching local progress. A dug field reaches the save file
 * when the player leaves through the pause. An autosave that runs while the file lock is held
 * keeps the world it captured, not later digs. Pausing is checked when the app goes to the
 * background and comes back.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SaveLoadTests
{
	[Fact]
	public void progressSavedByTheManagerIsLoadedBackByANewOne()
	{
		GameRun.startCity();
		// Keeps the first manager so the reload can be shown to use a new instance.
		GC first = GC.get();

		GUtils.changeValueFor(GameIds.Ico_Coins, 12345);
		GUtils.changeValueFor(GameIds.Ico_Diamonds, 50);
		GC.cityDigger().upgradeLevelFor(GameIds.Ico_Digging_Power);
		// Spends 20 of the diamonds added above.
		Assert.True(GUtils.tryToBuyForDiamonds(20));
		GC.game().unlockActions((GameIds)1);
		GC.updateBoughtActionsStatsFor((GameIds)201);
		// Read after the spend, so the expected values include it.
		long money = GC.game().money;
		long diamonds = GC.game().diamonds;
		first.saveConfig();

		// newData: false restarts the city from the saved data instead of fresh data.
		GameRun.startCity(newData: false);

		Assert.NotSame(first, GC.get());
		Assert.Equal(money, GC.game().money);
		Assert.Equal(diamonds, GC.game().diamonds);
		// The later checks expect digging power at level 1, action 1 unlocked and boughtActions[1]
		// at 1 after the reload.
		Assert.Equal(1, GC.cityDigger().getLevelFor(GameIds.Ico_Digging_Power));
		Assert.True(GC.game().isUnlockedAction((GameIds)1));
		Assert.Equal(1, GC.game().boughtActions[1]);
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void configRoundTripsAndABrokenOneCountsAsAFirstOpen()
	{
		GameRun.startCity();
		TORVORO.conf().language = "Polski";
		TORVORO.conf().wasRateClicked = true;
		long sync = TORVORO.conf().saveSync;
		GC.get().saveConfig();

		TORVORO.conf().language = "English";
		TORVORO.conf().wasRateClicked = false;
		// Loading a valid file returns false and overwrites the in-memory changes, and saveSync
		// ends one higher than before the save.
		Assert.False(GC.get().loadConfig());
		Assert.Equal("Polski", TORVORO.conf().language);
		Assert.True(TORVORO.conf().wasRateClicked);
		Assert.Equal(sync + 1, TORVORO.conf().saveSync);

		File.WriteAllText(TORVOROConst.gameSavePath + "gameConfigSave.save", "{broken");
		// A broken file makes loadConfig return true with the language reset to null, and
		// afterwards a readable config file exists again.
		Assert.True(GC.get().loadConfig());
		Assert.Null(TORVORO.conf().language);
		Assert.NotNull(TORVOROFilesUtils.Load<GameConfig>("gameConfigSave", string.Empty));
	}

	[Fact]
	public void theOnlineSaveOfASignedOutPlayerFailsAndKeepsTheLocalProgress()
	{
		GameRun.startCity();
		GUtils.changeValueFor(GameIds.Ico_Coins, 321);
		GameRun.closeTutorial();
		SettingsGUI settings = GameRun.openFromCity<SettingsGUI>("btnSettings");

		Assert.True(GameRun.tap(settings.getTab(SettingsTabGuiType.SETTINGS_TAB), "btnOnlineSavesLoad"));

		Assert.True(GameRun.isShown("Loading saves failed"));
		// The failed load clears the pending load action and the loading flag, and money stays at
		// 321.
		Assert.Null(GC.get().delLoadAction);
		Assert.False(TORVOROConst.isLoadingSaves);
		Assert.Equal(321, GC.game().money);
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void aFieldDugJustAfterASaveIsThereWhenThePlayerLeavesThroughThePauseAndContinues()
	{
		MiningRun.startGame();
		MiningRun.driveOut();
		Player player = InGameController.getPlayer();
		int x = player.getPlayerFieldX();
		int y = player.getPlayerFieldY() - 1;
		// Marks a save as having just happened, so the dig below comes after the last save.
		PlayerPrefs.SetInt("getLastSaveInSec", TORVOROUtils.getTimeInSecondsAsInt());
		Assert.True(MiningRun.digDown(MineralType.Mineral_3));

		Assert.True(MiningRun.tap("btnPause"));
		Assert.True(GameRun.tap(PauseGUI.create(), "btnMainMenu"));
		Assert.True(GameRun.runUntil(Scenes.cityStarted, 300));
		// Polls the save file under the same lock the game takes to write it, so a half-written
		// file is never read.
		Assert.True(GameRun.runUntil(() => {
			SaveWorld saved;
			// The game's save writes the file under this lock.
			lock (TORVORO.instance().fileLockThis) {
				saved = TORVOROFilesUtils.Load<SaveWorld>("gameSave", "saves/");
			}
			// The field at (x, y) sits at index -y * xSize + x; for example, with xSize 50, x 7
			// and y -3, that is 157.
			return saved != null && saved.worldArray[-y * saved.xSize + x] == (byte)MineralType.MineralEmpty;
		}, 60));
		Assert.True(GameRun.runUntil(() => CityGUI.create().isUIActive(), 100));
		Assert.True(GameRun.tap(CityGUI.create(), "btnLoadGame"));

		Assert.True(GameRun.runUntil(() => InGameController.getPlayer() != null && InGameController.getPlayer().isReadyToPlay(), 300));
		// After continuing with btnLoadGame, the loaded world still has the field dug.
		Assert.Equal(MineralType.MineralEmpty, GameWorldHelper.getWorld(x, y));
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void anAutosaveKeepsTheWorldAsItWasWhenItRanWhileTheDiggerDigsBeforeTheFileIsWritten()
	{
		MiningRun.startGame();
		MiningRun.driveOut();
		Player player = InGameController.getPlayer();
		int x = player.getPlayerFieldX();
		int y = player.getPlayerFieldY() - 1;
		GameWorldHelper.updateWorld(MineralType.Mineral_3, x, y);
		object fileLock = TORVORO.instance().fileLockThis;
		// The file waits for the game's file lock, held here until the field is dug.
		lock (fileLock) {
			TORVOROFilesUtils.DeleteSave("gameSave", "saves/");
			// Deleting the save and zeroing both last-save records makes an autosave due, and a
			// nonzero lastSaveTimeInSeconds shows that it ran.
			PlayerPrefs.SetInt("getLastSaveInSec", 0);
			PlayerController.get().lastSaveTimeInSeconds = 0;
			Assert.True(GameRun.runUntil(() => PlayerController.get().lastSaveTimeInSeconds != 0, 10), "no autosave");
			Assert.True(MiningRun.digDown(MineralType.Mineral_3));
		}

		SaveWorld saved = null;
		Assert.True(GameRun.runUntil(() => {
			lock (fileLock) {
				saved = TORVOROFilesUtils.Load<SaveWorld>("gameSave", "saves/");
			}
			return saved != null;
		}, 60));
		// The file holds the field as it was before the dig, with 0 at backpack slot 3, while the
		// live world has 1, so the dig happened after the autosave ran.
		Assert.Equal((byte)MineralType.Mineral_3, saved.worldArray[-y * saved.xSize + x]);
		Assert.Equal(0, saved.activeBackpackMinerals[3]);
		Assert.Equal(1, PlayerController.world().activeBackpackMinerals[3]);
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void aGamePausedByItsPanelStaysPausedWhenItComesBackFromTheBackground()
	{
		MiningRun.startGame();
		// Going to the background pauses time, and coming back restores it when nothing else
		// paused the game.
		Engine.sendToAll("OnApplicationPause", true);
		Assert.Equal(0f, Time.timeScale);
		Engine.sendToAll("OnApplicationPause", false);
		Assert.Equal(1f, Time.timeScale);

		Assert.True(MiningRun.tap("btnPause"));
		Engine.sendToAll("OnApplicationPause", true);
		Engine.sendToAll("OnApplicationPause", false);
		// With the pause panel open, coming back from the background keeps time stopped, and only
		// Continue restores it.
		Assert.Equal(0f, Time.timeScale);
		Assert.True(GameRun.tap(PauseGUI.create(), "btnContinue"));
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(0, Engine.exceptionCount);
	}
}
