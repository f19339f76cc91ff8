/*
 * Drives the achievements and leaderboards of a started game through its screens and checks the
 * saved state behind them. openAchievements taps the user panel button and opens tab 1. scrollTo
 * shifts the achievement grid by whole cells, runs three frames and picks the button for a
 * mineral, or null if there is none. log reads the game's log file, which the leaderboard tests
 * search for messages. Several tests end by requiring Engine.exceptionCount to be 0.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class AchievementTests
{
	private static string log()
	{
		return File.ReadAllText(TORVOROConst.gameSavePath + TORVOROFilesUtils.LOG_FILE);
	}

	private static AchievementsGUI openAchievements()
	{
		Assert.True(MiningRun.tap("btnUserPanel"));
		GameRun.runUntil(() => false, 3);
		Assert.True(GameRun.tapTab(GameUserUI.create(), 1));
		return (AchievementsGUI)GameUserUI.create().getTab(1);
	}

	private static BtnAchievementsScript scrollTo(AchievementsGUI panel, int position, MineralType mineral)
	{
		// Offset 45 in a grid of 46 entries shows the last cell. The tests find a newly unlocked
		// achievement there and not at offset 0, so claimable ones are listed last.
		panel.transform.localPosition = new Vector3(position * panel.gridPanel.cellWidth, 0, 0);
		GameRun.runUntil(() => false, 3);
		return panel.GetComponentsInChildren<BtnAchievementsScript>().FirstOrDefault(b => b.getBtnId() == (int)mineral);
	}

	[Fact]
	public void aFoundMineralsAchievementIsClaimedInTheUserPanelForDiamondsAndThenExperience()
	{
		MiningRun.startGame();
		Assert.True(AchievementsUtils.unlockAchievement(0, MineralType.Mineral_2));
		AchievementsGUI panel = openAchievements();
		Assert.True(panel.gameObject.activeInHierarchy);
		Assert.Equal(46, panel.getCountOfGrid());
		Assert.Null(scrollTo(panel, 0, MineralType.Mineral_2));
		BtnAchievementsScript button = scrollTo(panel, 45, MineralType.Mineral_2);
		Assert.Equal(Color.white, button.icoSprite.color);

		long diamonds = GC.game().diamonds;
		ulong exp = GC.game().userExp;
		Assert.True(GameRun.tap(button, "btnClaim"));
		Assert.True(AchievementsUtils.isAchievementClaimed(0, MineralType.Mineral_2));
		Assert.Equal(45, panel.getCountOfGrid());
		// The claim pays getAchievementRewardFor(0, 2) diamonds at once. Experience stays
		// unchanged until the reward window is closed and the first daily reward button is tapped.
		Assert.Equal(diamonds + GameData.getAchievementRewardFor(0, 2), GC.game().diamonds);
		GlobalRewardAchieveGUI reward = Object.FindObjectOfType<GlobalRewardAchieveGUI>();
		Assert.True(reward.gameObject.activeSelf);
		Assert.Equal(exp, GC.game().userExp);

		// The tap itself is the condition, so the test passes once a tap on btnClose succeeds
		// within 60 steps.
		Assert.True(GameRun.runUntil(() => GameRun.tap(reward, "btnClose"), 60));
		DailyRewardGUI daily = Object.FindObjectOfType<DailyRewardGUI>();
		Assert.True(daily.gameObject.activeSelf);
		Assert.True(GameRun.tap(daily.btnRewards[0].gameObject));
		Assert.True(GameRun.runUntil(() => GC.game().userExp > exp, 60));
		Assert.Equal(exp + (ulong)GameData.getAchievementExpFor(0, 2), GC.game().userExp);
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void onlyALockedAchievementUnlocksOnlyAnUnlockedOneIsClaimedAndClaimableOnesListLast()
	{
		MiningRun.startGame();
		Assert.True(AchievementsUtils.unlockAchievement(0, MineralType.Mineral_Treasure_0));
		Assert.True(AchievementsUtils.unlockAchievement(0, MineralType.Mineral_2));
		// A second unlock of an entry that is already unlocked returns false, and so does this one
		// for Mineral_Special_Treasure_1.
		Assert.False(AchievementsUtils.unlockAchievement(0, MineralType.Mineral_2));
		Assert.False(AchievementsUtils.unlockAchievement(0, MineralType.Mineral_Special_Treasure_1));

		AchievementsGUI panel = openAchievements();
		Assert.Equal(46, panel.getCountOfGrid());
		Assert.Null(scrollTo(panel, 0, MineralType.Mineral_Treasure_0));
		BtnAchievementsScript treasure = scrollTo(panel, 44, MineralType.Mineral_Treasure_0);
		Assert.NotNull(scrollTo(panel, 44, MineralType.Mineral_2));
		BtnAchievementsScript locked = scrollTo(panel, 44, MineralType.Mineral_Treasure_14);
		Assert.Equal(Color.black, locked.icoSprite.color);
		Assert.False(GameRun.tap(locked, "btnClaim"));

		// Claiming removes the entry from the grid, taking it from 46 to 45. After that, a claimed
		// entry can be neither claimed nor unlocked again, an entry never unlocked cannot be
		// claimed, and Mineral_2 stays unlocked but unclaimed.
		Assert.True(GameRun.tap(treasure, "btnClaim"));
		Assert.Equal(45, panel.getCountOfGrid());
		Assert.False(AchievementsUtils.claimAchievement(0, MineralType.Mineral_Treasure_0));
		Assert.False(AchievementsUtils.unlockAchievement(0, MineralType.Mineral_Treasure_0));
		Assert.False(AchievementsUtils.claimAchievement(0, MineralType.Mineral_3));
		Assert.True(AchievementsUtils.isAchievementUnlocked(0, MineralType.Mineral_2));
		Assert.False(AchievementsUtils.isAchievementClaimed(0, MineralType.Mineral_2));
	}

	[Fact]
	public void aLaterWorldListsItsOwnAchievementsUnderTheirMineralIds()
	{
		MiningRun.startGame();
		PlayerController.world().world = 1;
		// The list holds two worlds of WORLD_OFFSET entries each, all set to 1, and the claim
		// below must mark only the world 1 entry.
		GC.game().achievementList = Enumerable.Repeat((byte)1, 2 * AchievementsUtils.WORLD_OFFSET).ToArray();
		Assert.True(AchievementsUtils.unlockAchievement(1, MineralType.Mineral_2));

		AchievementsGUI panel = openAchievements();
		Assert.Equal(46, panel.getCountOfGrid());
		Assert.Null(scrollTo(panel, 0, MineralType.Mineral_2));
		BtnAchievementsScript button = scrollTo(panel, 45, MineralType.Mineral_2);
		Assert.Equal(Color.white, button.icoSprite.color);
		Assert.True(GameRun.tap(button, "btnClaim"));
		Assert.True(AchievementsUtils.isAchievementClaimed(1, MineralType.Mineral_2));
		Assert.False(AchievementsUtils.isAchievementClaimed(0, MineralType.Mineral_2));
		Assert.Equal(45, panel.getCountOfGrid());
	}

	[Fact]
	public void leadersFromTheCityNeedTheInternetAndASignedInPlayer()
	{
		GameRun.startCity();
		GameRun.closeTutorial();
		CityGUI city = CityGUI.create();
		Assert.True(GameRun.tap(city, "btnLeaders"));
		Assert.True(GameRun.isShown(TORVOROLoc.Get("dialog_no_internet")));
		Assert.True(GameRun.tap(Object.FindObjectsOfType<TORVORODialogBase>().First(dialog => dialog.gameObject.activeInHierarchy), "btnOK"));
		GameRun.runUntil(() => false, 10);

		GameRun.goOnline();
		try {
			Assert.True(GameRun.tap(city, "btnLeaders"));
			GameRun.runUntil(() => false, 10);
		} finally {
			// This is put back even when an assertion fails, so later tests start offline again.
			TORVOROConst.isInternetConnection = false;
		}
		// Online but with no player signed in, the button shows no dialog and no leaderboard
		// update reaches the log.
		Assert.False(GameRun.isShown(TORVOROLoc.Get("dialog_no_internet")));
		Assert.False(GC.get().isPlayerConnected());
		Assert.DoesNotContain("Updating leaderboards", log());
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void scoresSentSignedOutEndTheChainAndTheNextUpdateWaitsSomeMinutes()
	{
		GameRun.startCity();
		GC.game().userExp = 120;
		LeaderboardsUtils.update();
		Assert.Contains("Finished sending all leaderboards", log());
		// The time of the last update is kept in PlayerPrefs as a float count of minutes and must
		// lie within 2 minutes of now.
		long stamp = (long)PlayerPrefs.GetFloat("getLastLeaderboardsUpdateInMinutes", 0f);
		Assert.True(System.Math.Abs(TORVOROUtils.getTimeInMinutes() - stamp) < 2);

		LeaderboardsUtils.update();
		Assert.Contains("Skip leaderboards updates", log());

		// The log is emptied so that only messages from the next update are searched. One minute
		// since the last update is still too soon.
		PlayerPrefs.SetFloat("getLastLeaderboardsUpdateInMinutes", TORVOROUtils.getTimeInMinutes() - 1);
		File.WriteAllText(TORVOROConst.gameSavePath + TORVOROFilesUtils.LOG_FILE, string.Empty);
		LeaderboardsUtils.update();
		Assert.Contains("Skip leaderboards updates", log());

		// Five minutes back, the update runs again. Splitting on the message gives one more piece
		// than it occurs, so 4 pieces mean 3 leaderboards sent.
		PlayerPrefs.SetFloat("getLastLeaderboardsUpdateInMinutes", TORVOROUtils.getTimeInMinutes() - 5);
		File.WriteAllText(TORVOROConst.gameSavePath + TORVOROFilesUtils.LOG_FILE, string.Empty);
		LeaderboardsUtils.update();
		Assert.Equal(3, log().Split("Leaderboards sending").Length - 1);
		Assert.Contains("Finished sending all leaderboards", log());
	}
}
