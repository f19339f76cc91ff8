using UnityEngine;
using Xunit;

public class MiningTests
{
	[Fact]
	public void theSavedWorldIsDrawnAndADugFieldIsGoneWithItsMineralCounted()
	{
		MiningRun.startGame();
		SaveWorld world = PlayerController.world();
		int x = MiningRun.moveBesideBase(5);
		for (int y = -3; y <= 0; y++) {
			Assert.Equal(GameWorldHelper.getWorld(x, y), InGameController.getGameWorld().getField(x, y).fieldType);
		}
		float fuel = world.activeFuel;

		Assert.True(MiningRun.digDown(x, MineralType.Mineral_3));

		Assert.Equal(MineralType.MineralEmpty, GameWorldHelper.getWorld(x, -1));
		Assert.Equal(1, world.activeBackpackMinerals[3]);
		Assert.Equal(1, GC.getStatsFor(MineralType.Mineral_3, 0));
		Assert.True(world.activeFuel < fuel);
		Assert.Equal(x, InGameController.getPlayer().getPlayerFieldX());
		Assert.True(InGameController.getPlayer().getPlayerPosY() < 0);
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void theDrillStopsAtTheBaseFloorAndWithoutFuelAndATreasureIsPaidInCoins()
	{
		MiningRun.startGame();
		SaveWorld world = PlayerController.world();
		int baseX = world.baseBuildings[0].baseTeleportX;
		Assert.False(MiningRun.digDown(baseX, MineralType.Mineral_3, 15));
		Assert.Equal(MineralType.MineralImmortal_Base, GameWorldHelper.getWorld(baseX, -1));

		int x = MiningRun.moveBesideBase(5);
		world.activeFuel = 0;
		Assert.False(MiningRun.digDown(x, MineralType.Mineral_3, 15));
		Assert.Equal(MineralType.Mineral_3, GameWorldHelper.getWorld(x, -1));

		world.activeFuel = PlayerController.get().getMaxFuel();
		long money = GC.game().money;
		Assert.True(MiningRun.digDown(x, MineralType.Mineral_Treasure_0));
		Assert.Equal(money + GameData.getMineralCostFor(0, (int)MineralType.Mineral_Treasure_0), GC.game().money);
		Assert.Equal(0, PlayerController.get().getCurrentMineralCapacity());
	}

	[Fact]
	public void dynamiteBlowsTheFieldsAboveAndBelowAndAHardFieldBreaksOnlyOnTheThirdBlast()
	{
		MiningRun.startGame();
		PlayerController.get().addActionNumberForId(GameIds.ActionDynamite, 3);
		int x = MiningRun.moveBesideBase(5, 2);
		GameWorldHelper.updateWorld(MineralType.MineralHardToDestroy_1, x, -3);
		MiningRun.standOn(x, -3);
		GameRun.runUntil(() => false, 3);

		Assert.True(GUtils.executeActionWithId(GameIds.ActionDynamite));
		Assert.Equal(MineralType.MineralExplosion, GameWorldHelper.getWorld(x, -1));
		Assert.Equal(MineralType.MineralHardToDestroy_AlmostDestroyed_1, GameWorldHelper.getWorld(x, -3));
		Assert.True(GUtils.executeActionWithId(GameIds.ActionDynamite));
		Assert.Equal(MineralType.MineralHardToDestroy_AlmostDestroyed_2, GameWorldHelper.getWorld(x, -3));
		Assert.True(GUtils.executeActionWithId(GameIds.ActionDynamite));
		Assert.Equal(MineralType.MineralExplosion, GameWorldHelper.getWorld(x, -3));
		Assert.Equal(0, PlayerController.get().getActionNumberForId(GameIds.ActionDynamite));
	}

	[Fact]
	public void deathOpensTheRespawnPanelAndLeavingItReturnsToTheBaseWithoutTheBackpack()
	{
		MiningRun.startGame();
		SaveWorld world = PlayerController.world();
		int x = MiningRun.moveBesideBase(5);
		MiningRun.digDown(x, MineralType.Mineral_3);
		GUtils.changeValueFor(GameIds.Ico_Coins, 1000);
		long money = GC.game().money;
		int y = InGameController.getPlayer().getPlayerFieldY();

		InGameController.getPlayer().hitToStone(null);
		Assert.True(GameRun.runUntil(() => Object.FindObjectOfType<RespawnGUI>() != null, 100));
		Assert.True(InGameController.getPlayer().isPlayerDead());
		Object.FindObjectOfType<RespawnGUI>().onClickClose();
		Assert.True(GameRun.runUntil(() => InGameController.getPlayer().isReadyToPlay(), 100));

		Assert.Equal(0, PlayerController.get().getCurrentMineralCapacity());
		Assert.Equal(money - (long)(money * 0.1f), GC.game().money);
		Assert.Equal(PlayerController.get().getMaxLife(), world.activeLife);
		Assert.Equal(MineralType.MineralDeath, GameWorldHelper.getWorld(x, y));
		Assert.Equal(world.baseBuildings[0].getWorldPosition(), (Vector2)InGameController.getPlayer().transform.position);
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void theWorldInPlaySurvivesASaveAndALoad()
	{
		MiningRun.startGame();
		int x = MiningRun.moveBesideBase(5);
		MiningRun.digDown(x, MineralType.Mineral_3);
		PlayerController.get().playerLostLifes(20);
		SaveWorld before = PlayerController.world();

		// The game drops a save made within 5 s of the last one.
		PlayerPrefs.DeleteKey("getLastSaveInSec");
		UIController.getUI().getGameUI().onClickedPause();
		Assert.True(GameRun.runUntil(() => {
			SaveWorld saved = TORVOROFilesUtils.Load<SaveWorld>("gameSave", "saves/");
			return saved != null && saved.activeBackpackMinerals[3] == 1;
		}, 60));
		PlayerController.get().load();
		SaveWorld after = PlayerController.world();

		Assert.NotSame(before, after);
		Assert.Equal(before.worldArray, after.worldArray);
		Assert.Equal(MineralType.MineralEmpty, GameWorldHelper.getWorld(x, -1));
		Assert.Equal(before.activeBackpackMinerals, after.activeBackpackMinerals);
		Assert.Equal(before.activeLife, after.activeLife);
		Assert.Equal(before.activeFuel, after.activeFuel);
		Assert.Equal(before.diggerPosX, after.diggerPosX);
		Assert.Equal(before.diggerPosY, after.diggerPosY);
		Assert.Equal(before.goals, after.goals);
		Assert.Equal(before.baseBuildings[1].baseTeleportY, after.baseBuildings[1].baseTeleportY);
		Assert.Equal(before.diggerSettingsId, after.diggerSettingsId);
	}

	[Fact]
	public void theWorldCanBeFinishedOnlyWithAllGoalsAndTheCityThenOffersTheNextPart()
	{
		MiningRun.startGame();
		PlayerController.get().callUpdateDiggingDeepGoal(150);
		PlayerController.get().callUpdateDiggingFieldNumberGoal(100);
		UIController.getUI().getGameUI().onClickedUserPanel();
		PlayerStatsGUI stats = Object.FindObjectOfType<PlayerStatsGUI>();
		Assert.Equal("2 / 3", stats.lFinishedGoalsAllGoals.text);
		Assert.Equal(UIButtonColor.State.Disabled, stats.btnFinishWorld.GetComponent<UIButton>().state);

		PlayerController.get().callUpdateMineralsFindGoal(20);
		stats.onShowUpdate();
		Assert.Equal(UIButtonColor.State.Normal, stats.btnFinishWorld.GetComponent<UIButton>().state);
		stats.onClickedNewWorlds();
		FinishWorldGUI finish = Object.FindObjectOfType<FinishWorldGUI>();
		Assert.True(GC.game().isLevelPassed(0));
		finish.onClickedGoToNewWorld();

		Assert.True(GameRun.runUntil(Scenes.cityStarted, 100));
		ChoosePlayerAndMapGUI choose = Object.FindObjectOfType<ChoosePlayerAndMapGUI>();
		Assert.Equal(1, choose.getSelectedWorldPart());
		Assert.True(choose.btnPlay.activeSelf);
		Assert.Equal(0, Engine.exceptionCount);
	}
}

/// <summary>
/// Starts the mining game as the player does: the city, the world-part panel's Play, scene 2, the
/// game tutorial closed. The tests then do the physics engine's part where digging needs it.
/// </summary>
static class MiningRun
{
	public static void startGame()
	{
		GameRun.startCity();
		TORVORO.conf().updateDailyRewardLastDate();
		CitySC.get().openChooseMap().onClickedLetsPlay();
		Assert.True(GameRun.runUntil(() => InGameController.getPlayer() != null && InGameController.getPlayer().isReadyToPlay(), 300), "the game did not start");
		Object.FindObjectOfType<TORVORODialogBase>().onClickedOK();
	}

	/// <summary>
	/// Teleports the digger that many fields right of the start base, to the depth given (the
	/// surface by default), and returns its field x.
	/// </summary>
	public static int moveBesideBase(int fields, int depth = 0)
	{
		int x = PlayerController.world().baseBuildings[0].baseTeleportX + fields;
		InGameController.get().teleportPlayerTo(x, depth);
		GameRun.runUntil(() => !InGameController.getPlayer().isReadyToPlay(), 30);
		Assert.True(GameRun.runUntil(() => InGameController.getPlayer().isReadyToPlay(), 100));
		return x;
	}

	/// <summary>
	/// The physics engine's part: the digger's ground and dig checkers touch the collider of field
	/// (x, y), tagged as the scene's fields are.
	/// </summary>
	public static void standOn(int x, int y)
	{
		Collider2D box = InGameController.getGameWorld().getField(x, y).collisions.GetComponentInChildren<BoxCollider2D>();
		box.gameObject.tag = "field";
		Transform digger = InGameController.getPlayer().transform.Find("Digger");
		digger.Find("boxChooser").gameObject.SendMessage("OnTriggerStay2D", box);
		digger.Find("bottom").gameObject.SendMessage("OnTriggerStay2D", box);
	}

	/// <summary>
	/// Puts the mineral under the digger, holds the down arrow while standing on it and returns
	/// whether the field was dug out within the frames given.
	/// </summary>
	public static bool digDown(int x, MineralType mineral, int frames = 90)
	{
		GameWorldHelper.updateWorld(mineral, x, -1);
		standOn(x, -1);
		DiggerInputManager.input().bottomArrow.onPressMove();
		bool dug = GameRun.runUntil(() => GameWorldHelper.getWorld(x, -1) == MineralType.MineralEmpty, frames);
		DiggerInputManager.input().reset();
		GameRun.runUntil(() => !InGameController.getPlayer().GetComponentInChildren<DiggerMove>().userIsDigging(), 30);
		return dug;
	}
}
