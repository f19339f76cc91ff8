/*
 * Checks how world goals count progress and how the teleport building's world-part panel shows
 * them. Each test starts a city with a new single-player game in a chosen world part. It feeds
 * progress through PlayerController's callUpdate methods, then reads either the saved goal values
 * or the panel's goal buttons. goalButtons collects those buttons keyed by their title text.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GoalTests
{
	private static void startCityWithGame(int worldPart)
	{
		GameRun.startCity();
		GameRun.closeTutorial();
		PlayerController.get().newGame((World)0, worldPart, MapWorldType.single_normal, 0);
	}

	private static Dictionary<string, BtnWorldGoalsScript> goalButtons(ChoosePlayerAndMapGUI panel)
	{
		Dictionary<string, BtnWorldGoalsScript> byTitle = new Dictionary<string, BtnWorldGoalsScript>();
		foreach (BtnWorldGoalsScript b in panel.goalGridPanel.GetComponentsInChildren<BtnWorldGoalsScript>()) {
			// Keyed by title, so a repeated title keeps only the last button.
			byTitle[b.lText.text] = b;
		}
		return byTitle;
	}

	[Fact]
	public void goalsReachedInPlayShowInTheCityAndFinishTheWorld()
	{
		startCityWithGame(0);
		PlayerController game = PlayerController.get();
		// Depth is passed as a negative row. The goal shows its size, 160, against a target of
		// 150.
		game.callUpdateDiggingDeepGoal(-160);
		game.callUpdateDiggingFieldNumberGoal(60);
		game.callUpdateMineralsFindGoal(20);
		Assert.False(game.canFinishWorld());
		// Field counts add up: 60 + 40 reaches the 100 needed. With depth and minerals also done,
		// the world can be finished.
		game.callUpdateDiggingFieldNumberGoal(40);
		Assert.True(game.canFinishWorld());

		GameRun.tapBuilding(BuildingInMapType.BuildingTeleport);
		// Runs five frames so the panel opens.
		GameRun.runUntil(() => false, 5);
		ChoosePlayerAndMapGUI panel = ChoosePlayerAndMapGUI.create();
		Assert.True(panel.gameObject.activeSelf);
		Dictionary<string, BtnWorldGoalsScript> goals = goalButtons(panel);
		Assert.Equal(3, goals.Count);
		Assert.Equal("150", goals["Dig deep"].lValue.text);
		Assert.Equal("160", goals["Dig deep"].lActiveValue.text);
		Assert.Equal("100", goals["Dig fields"].lValue.text);
		Assert.Equal("100", goals["Dig fields"].lActiveValue.text);
		Assert.Equal("20", goals["Minerals"].lActiveValue.text);
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void deepGoalKeepsTheDeepestRowAndTheGoldGoalNeedsTheMoneyStillHeld()
	{
		startCityWithGame(1);
		PlayerController game = PlayerController.get();
		SaveWorld world = PlayerController.world();
		game.callUpdateDiggingDeepGoal(-240);
		game.callUpdateDiggingDeepGoal(-50);
		// The deep goal keeps the deepest row: 240 stays after the shallower -50.
		Assert.Equal(240, world.getGoalValueFor(0));
		game.callUpdateWoodGoal(5);
		game.callUpdateDiamondGoal(2);
		// Goal indexes are the GameIds goal ids minus Goal_Dig_Deep. Wood and diamond progress
		// leaves these goals at 0 in part 1.
		Assert.Equal(0, world.getGoalValueFor(GameIds.Goal_Wood - GameIds.Goal_Dig_Deep));
		Assert.Equal(0, world.getGoalValueFor(GameIds.Goal_Diamonds - GameIds.Goal_Dig_Deep));

		game.callUpdateMoneyGoal(600);
		game.callUpdateMoneyGoal(400);
		// The money goal adds what was earned: 600 + 400 = 1000.
		Assert.Equal(1000, world.getGoalValueFor(GameIds.Goal_Gold - GameIds.Goal_Dig_Deep));
		GC.game().money = 999;
		// Goal 3 also needs the coins still held: 999 fails, and one more coin passes.
		Assert.False(game.isFinishedGoalFor(3));
		GUtils.changeValueFor(GameIds.Ico_Coins, 1);
		Assert.True(game.isFinishedGoalFor(3));
		Assert.Equal(2, game.alreadyFinishedGoalsNumber());

		game.callUpdateDiggingFieldNumberGoal(150);
		game.callUpdateMineralsFindGoal(30);
		Assert.True(game.canFinishWorld());
		// Spending one coin drops the balance to 999 again, so the world can no longer be
		// finished.
		Assert.True(GUtils.tryToBuyForMoney(1));
		Assert.False(game.canFinishWorld());
	}

	[Fact]
	public void theChosenPartShowsDepthGoalsBelowItsOffsetAndDiggerLevelsFromOneWithProgressOnlyForThePartInPlay()
	{
		startCityWithGame(6);
		PlayerController.get().callUpdateDiggingDeepGoal(-100);
		PlayerController.get().callUpdateDiggerLevelGoal();
		// Set before the teleport panel opens, ahead of picking part 7 below.
		GC.game().setLevelAsPassed(6);
		GC.game().userLevel = 14;

		GameRun.tapBuilding(BuildingInMapType.BuildingTeleport);
		ChoosePlayerAndMapGUI panel = ChoosePlayerAndMapGUI.create();
		Dictionary<string, BtnWorldGoalsScript> goals = goalButtons(panel);
		Assert.Equal("6630", goals["Dig deep"].lValue.text);
		// In part 6 the depth shows with the part's offset: 100 rows dug reads as 6100.
		Assert.Equal("6100", goals["Dig deep"].lActiveValue.text);
		Assert.Equal("2", goals["Digger level"].lValue.text);
		// A digger with no upgrade reads level 1, against a target of 2.
		Assert.Equal("1", goals["Digger level"].lActiveValue.text);

		Assert.True(GameRun.tap(panel.getObjectAt(7).transform, "btnItem"));
		goals = goalButtons(panel);
		Assert.Equal(7, panel.getSelectedWorldPart());
		Assert.Equal("7710", goals["Dig deep"].lValue.text);
		Assert.Equal("3", goals["Digger level"].lValue.text);
		// A part not in play shows only its targets, with empty progress.
		Assert.Equal(string.Empty, goals["Dig deep"].lActiveValue.text);
		Assert.Equal(string.Empty, goals["Digger level"].lActiveValue.text);
	}

	[Fact]
	public void theDiggerLevelGoalShowsTheLevelReachedAfterEachRise()
	{
		startCityWithGame(6);
		PlayerDiggerSettings digger = GC.digger(PlayerController.world().diggerSettingsId);
		// Two rises, each followed by a goal update, bring the shown level to 3.
		digger.upgradeDiggerLevel();
		PlayerController.get().callUpdateDiggerLevelGoal();
		digger.upgradeDiggerLevel();
		PlayerController.get().callUpdateDiggerLevelGoal();
		GC.game().setLevelAsPassed(6);
		GC.game().userLevel = 14;

		GameRun.tapBuilding(BuildingInMapType.BuildingTeleport);
		Assert.Equal("3", goalButtons(ChoosePlayerAndMapGUI.create())["Digger level"].lActiveValue.text);
	}
}
