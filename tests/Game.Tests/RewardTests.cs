/*
 * Covers the city's daily reward calendar and the level-up reward. The tests claim day one and
 * check that it cannot be claimed twice, and they move the last claim time back by a day to unlock
 * the next day. They also claim a whole cycle to reach the next reward set, add exp worth two
 * levels, and take a card in the daily reward panel that opens when a new game starts. Every test
 * also checks that no exception was logged.
 */
using UnityEngine;
using Xunit;

public class RewardTests
{
	[Fact]
	public void claimingTheFirstDayGrantsItsRewardAndMarksItClaimed()
	{
		GameRun.startCity();
		RewardGUI rewards = CitySC.get().openRewards();
		BtnRewardScript day1 = rewards.getObjectAt(0).GetComponent<BtnRewardScript>();
		Assert.True(day1.available.activeSelf);
		long money = GC.game().money;
		// The expected reward is read from the active set before the claim changes any state.
		RewardData reward = GameData.getActiveRewardFor(0);

		Assert.True(GameRun.tap(day1, "available"));

		Assert.Equal(money + reward.rewards_value, GC.game().money);
		Assert.Equal(RewardTypes.RewardClaimed, GC.game().getRewardsState(0));
		Assert.True(day1.claimed.activeSelf);
		// A second tap is refused and the money stays the same, so each day pays only once.
		Assert.False(GameRun.tap(day1, "available"));
		Assert.Equal(money + reward.rewards_value, GC.game().money);
		// Waits for the congrats popup to close before tapping the close button behind it.
		Assert.True(GameRun.runUntil(() => !CongratsUI.create().gameObject.activeSelf, 100));
		Assert.True(GameRun.tap(rewards, "btnClose"));
		Assert.False(rewards.gameObject.activeSelf);
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void theNextDayOpensADayAfterAClaimAndAClaimedCycleRestartsWithTheNextSet()
	{
		GameRun.startCity();
		RewardGUI rewards = CitySC.get().openRewards();
		Assert.True(GameRun.tap(rewards.getObjectAt(0).GetComponent<BtnRewardScript>(), "available"));
		BtnRewardScript day2 = rewards.getObjectAt(1).GetComponent<BtnRewardScript>();
		Assert.True(day2.locked.activeSelf);
		Assert.True(rewards.objTimer.activeSelf);
		UILabel timer = rewards.rewardTimeScript.GetComponent<UILabel>();
		// The label is filled on a later frame, so the test waits for it.
		Assert.True(GameRun.runUntil(() => timer.text.Length > 0, 30));
		// Accepts the full day, or up to ten seconds less (23:59:50 to 23:59:59), to allow for the
		// frames spent waiting.
		Assert.Matches("^(24:00:00|23:59:5[0-9])$", timer.text);

		// Moves the last claim back 86400 seconds, one day, instead of waiting; updateRewards then
		// refreshes the buttons.
		GC.game().lastRewardTime -= 86400;
		rewards.updateRewards();
		Assert.True(day2.available.activeSelf);
		Assert.True(RewardGUI.checkAvability());

		// Claiming every day of REWARD_NUMBER ends the cycle, after which the reopened calendar
		// shows set 1 and its first value as "x " plus the formatMoney text.
		for (int day = 0; day < RewardGUI.REWARD_NUMBER; day++) {
			GC.game().claimReward(day);
		}
		rewards = CitySC.get().openRewards();
		Assert.Equal(1, TORVORO.conf().rewardListID);
		Assert.True(rewards.getObjectAt(0).GetComponent<BtnRewardScript>().available.activeSelf);
		Assert.Equal("x " + GUtils.formatMoney(GameData.rewardsArray[1][0].rewards_value), rewards.getObjectAt(0).GetComponent<BtnRewardScript>().lCount.text);
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void experienceForTwoLevelsPaysBothAndShowsTheLastLevelOnce()
	{
		GameRun.startCity();
		long diamonds = GC.game().diamonds;
		int perLevel = TORVORO.data().getInt("diamondsPerLevel", 0);

		// Adds exp equal to entry 1 of userLevelExp, which the asserts below expect to raise two
		// levels and pay two level rewards.
		GUtils.changeValueFor(GameIds.Ico_Exp, TORVORO.data().getIArrayValue("userLevelExp", 1, 0));

		Assert.Equal(2, GC.game().getUserLevel());
		Assert.Equal(diamonds + 2 * perLevel, GC.game().diamonds);
		NewLevelPanelUI panel = NewLevelPanelUI.create();
		Assert.True(panel.gameObject.activeSelf);
		// The label shows one more than getUserLevel returns.
		Assert.EndsWith(" 3", panel.lNewLevel.text);
		// Only one panel is shown and it lists a single level's diamonds, though two levels were
		// paid.
		Assert.Equal("" + perLevel, panel.lDiamondsToAdd.text);
		// The hide button starts inactive, so the first tap fails until it appears.
		Assert.False(GameRun.tap(panel, "btnTapToHide"));
		Assert.True(GameRun.runUntil(() => panel.btnTapToHide.gameObject.activeSelf, 60));

		Assert.True(GameRun.tap(panel, "btnTapToHide"));
		GameRun.runUntil(() => false, 1);
		// After closing, create() returns a different panel, so the one that was shown was not
		// kept.
		Assert.NotSame(panel, NewLevelPanelUI.create());
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void theDailyRewardPausesTheNewGameUntilOneCardIsTakenAndItsFlipPaysIt()
	{
		GameRun.startCity();
		MiningRun.play();
		Assert.True(GameRun.runUntil(() => Object.FindObjectOfType<DailyRewardGUI>() != null, 300));
		DailyRewardGUI daily = DailyRewardGUI.create();
		Assert.Equal(0f, Time.timeScale);
		SaveWorld world = PlayerController.world();
		// Fuel and life start at 1 so that the sum below begins from a fixed value.
		world.activeFuel = 1;
		world.activeLife = 1;
		// Sums every resource a card could change, so the test needs no knowledge of which card
		// was drawn.
		System.Func<float> held = () => GC.game().money + GC.game().diamonds + GC.game().wood + PlayerController.get().getCurrentActionCapacity() + world.activeFuel + world.activeLife;
		float before = held();

		Assert.True(GameRun.tap(daily.btnRewards[1].gameObject));
		// Once one card is taken, a second tap is refused.
		Assert.False(GameRun.tap(daily.btnRewards[0].gameObject));
		// The label stays empty until the flip finishes, and then it starts with "+".
		Assert.Equal(string.Empty, daily.btnRewards[1].lText.text);
		Assert.True(GameRun.runUntil(() => daily.btnRewards[1].lText.text.Length > 0, 10));

		Assert.StartsWith("+", daily.btnRewards[1].lText.text);
		Assert.True(held() > before);
		Assert.True(GameRun.runUntil(() => !daily.gameObject.activeSelf, 60));
		Assert.Equal(1f, Time.timeScale);
		// After closing, the panel reports that it cannot open again.
		Assert.False(DailyRewardGUI.checkIfWeCanOpen());
		Assert.Equal(0, Engine.exceptionCount);
	}
}
