/*
 * Plays the mining scene through the on-screen arrows and action slots: driving, digging, water,
 * dynamite, mines, falling stones, fall damage, saving and finishing a world. MiningRun starts
 * each game the way a player does. It turns a dig into three steps: write the wanted mineral into
 * the target field with GameWorldHelper.updateWorld, hold the arrow until the drill starts, then
 * wait for the drill to stop. Tests then read the world fields, backpack, fuel, life and money.
 * Row 0 is the surface, and rows below it are negative.
 */
using UnityEngine;
using Xunit;

public class MiningTests
{
	[Fact]
	public void theArrowsDriveTheDiggerOnTheSurfaceAndDigItDownAndSidewaysThroughTheDrawnWorldCollectingWhatItFinds()
	{
		MiningRun.startGame();
		Player player = InGameController.getPlayer();
		SaveWorld world = PlayerController.world();
		float start = player.getPlayerPosX();
		// driveOut moves the digger toward the middle of the world and returns the arrow it held.
		ArrowMoveController outward = MiningRun.driveOut();
		float driven = player.getPlayerPosX();
		Assert.True(Mathf.Abs(driven - start) > 3);
		// Four frames on the opposite arrow, followed by a stop, must bring the digger back by
		// more than one unit.
		MiningRun.hold(MiningRun.opposite(outward), () => false, 4);
		Assert.True(GameRun.runUntil(() => player.getPlayerVelX() == 0f, 90));
		Assert.True(Mathf.Abs(player.getPlayerPosX() - start) < Mathf.Abs(driven - start) - 1);
		int x = player.getPlayerFieldX();
		Assert.Equal(0, player.getPlayerFieldY());
		// The drawn fields of rows -3 to 0 under the digger must match the saved world.
		for (int y = -3; y <= 0; y++) {
			Assert.Equal(GameWorldHelper.getWorld(x, y), InGameController.getGameWorld().getField(x, y).fieldType);
		}
		float fuel = world.activeFuel;

		// A first Mineral_3 goes into backpack slot 3 and the stats, burns fuel and moves the
		// digger down to row -1.
		Assert.True(MiningRun.digDown(MineralType.Mineral_3));
		Assert.Equal(1, world.activeBackpackMinerals[3]);
		Assert.Equal(1, GC.getStatsFor(MineralType.Mineral_3, 0));
		Assert.True(world.activeFuel < fuel);
		Assert.Equal(x, player.getPlayerFieldX());
		Assert.Equal(-1, player.getPlayerFieldY());

		// 1 when driving out used the right arrow, else -1, so the side dig goes the same way.
		int side = outward == DiggerInputManager.input().rightArrow ? 1 : -1;
		Assert.True(MiningRun.dig(outward, side, MineralType.Mineral_4));
		Assert.Equal(1, world.activeBackpackMinerals[4]);
		Assert.Equal(x + side, player.getPlayerFieldX());
		Assert.Equal(-1, player.getPlayerFieldY());
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void waterHurtsTheDiggerThatDigsIntoIt()
	{
		MiningRun.startGame();
		MiningRun.driveOut();
		float life = PlayerController.world().activeLife;

		// Digging into water must lower life.
		Assert.True(MiningRun.digDown(MineralType.MineralWater_0));

		Assert.True(PlayerController.world().activeLife < life);
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void theDrillStopsAtTheBaseFloorAndWithoutFuelAndATreasureIsPaidInCoins()
	{
		MiningRun.startGame();
		SaveWorld world = PlayerController.world();
		int baseX = world.baseBuildings[0].baseTeleportX;
		// Under the start base the drill does not get through in 15 frames, and baseX, -1 still
		// reads MineralImmortal_Base after the write.
		Assert.False(MiningRun.digDown(MineralType.Mineral_3, 15));
		Assert.Equal(MineralType.MineralImmortal_Base, GameWorldHelper.getWorld(baseX, -1));

		MiningRun.driveOut();
		int x = InGameController.getPlayer().getPlayerFieldX();
		// With no fuel the drill never starts, and the Mineral_3 stays in place.
		world.activeFuel = 0;
		Assert.False(MiningRun.digDown(MineralType.Mineral_3, 15));
		Assert.Equal(MineralType.Mineral_3, GameWorldHelper.getWorld(x, -1));

		world.activeFuel = PlayerController.get().getMaxFuel();
		long money = GC.game().money;
		Assert.True(MiningRun.digDown(MineralType.Mineral_Treasure_0));
		// A treasure is paid in coins at GameData's cost for it and takes no backpack space.
		Assert.Equal(money + GameData.getMineralCostFor(0, (int)MineralType.Mineral_Treasure_0), GC.game().money);
		Assert.Equal(0, PlayerController.get().getCurrentMineralCapacity());
	}

	[Fact]
	public void dynamiteBlowsTheFieldsAboveAndBelowAndAHardFieldBreaksOnlyOnTheThirdBlast()
	{
		MiningRun.startWithDynamite(3);
		int x = InGameController.getPlayer().getPlayerFieldX();
		Assert.True(MiningRun.digDown(MineralType.MineralGroundOnly));
		// Written after the first dig, so it sits under the field the second dig clears.
		GameWorldHelper.updateWorld(MineralType.MineralHardToDestroy_1, x, -3);
		Assert.True(MiningRun.digDown(MineralType.MineralGroundOnly));

		// The dynamite in slot 1 blasts row -1 above the digger and hits row -3 below it. The hard
		// field needs three blasts: almost destroyed 1, then 2, then explosion.
		Assert.True(MiningRun.useAction(1));
		Assert.Equal(MineralType.MineralExplosion, GameWorldHelper.getWorld(x, -1));
		Assert.Equal(MineralType.MineralHardToDestroy_AlmostDestroyed_1, GameWorldHelper.getWorld(x, -3));
		Assert.True(MiningRun.useAction(1));
		Assert.Equal(MineralType.MineralHardToDestroy_AlmostDestroyed_2, GameWorldHelper.getWorld(x, -3));
		Assert.True(MiningRun.useAction(1));
		Assert.Equal(MineralType.MineralExplosion, GameWorldHelper.getWorld(x, -3));
		// All three sticks are used up.
		Assert.Equal(0, PlayerController.get().getActionNumberForId(GameIds.ActionDynamite));
	}

	[Fact]
	public void aMineBlowingTheDiggersFieldHurtsIt()
	{
		MiningRun.startGame();
		MiningRun.driveOut();
		int x = InGameController.getPlayer().getPlayerFieldX();
		Assert.True(MiningRun.digDown(MineralType.MineralGroundOnly));
		float life = PlayerController.world().activeLife;

		// A mine beside the digger's field at row -1 must blow that field within 150 frames.
		GameWorldHelper.updateWorld(MineralType.MineralMine_0, x + 1, -1);

		Assert.True(GameRun.runUntil(() => GameWorldHelper.getWorld(x, -1) == MineralType.MineralExplosion, 150));
		// Two more frames run before life is read, so the damage can land.
		GameRun.runUntil(() => false, 2);
		Assert.True(PlayerController.world().activeLife < life);
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void theDiggerDropsUnhurtIntoTheFieldItsOwnDynamiteBlew()
	{
		MiningRun.startWithDynamite(1);
		Assert.True(MiningRun.digDown(MineralType.MineralGroundOnly));
		Assert.True(MiningRun.digDown(MineralType.MineralGroundOnly));
		float life = PlayerController.world().activeLife;

		Assert.True(MiningRun.useAction(1));
		// The blast empties row -3, and the digger falls into it.
		Assert.True(GameRun.runUntil(() => InGameController.getPlayer().getPlayerFieldY() == -3, 120));
		// A long wait, so any late damage would show in the life value.
		GameRun.runUntil(() => false, 180);
		Assert.Equal(life, PlayerController.world().activeLife);
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void theFieldsBlownByDynamiteAreEmptyWhenTheGameContinues()
	{
		MiningRun.startWithDynamite(1);
		int x = InGameController.getPlayer().getPlayerFieldX();
		Assert.True(MiningRun.digDown(MineralType.MineralGroundOnly));
		Assert.True(MiningRun.digDown(MineralType.MineralGroundOnly));
		Assert.True(MiningRun.useAction(1));
		Assert.Equal(MineralType.MineralExplosion, GameWorldHelper.getWorld(x, -1));

		// Going to the main menu and loading the game again rebuilds the world from its save,
		// where the blasted field reads empty.
		Assert.True(MiningRun.tap("btnPause"));
		Assert.True(GameRun.tap(PauseGUI.create(), "btnMainMenu"));
		Assert.True(GameRun.runUntil(() => Scenes.cityStarted() && CityGUI.create().isUIActive(), 300));
		Assert.True(GameRun.tap(CityGUI.create(), "btnLoadGame"));
		Assert.True(GameRun.runUntil(() => InGameController.getPlayer() != null && InGameController.getPlayer().isReadyToPlay(), 300));

		Assert.Equal(MineralType.MineralEmpty, GameWorldHelper.getWorld(x, -1));
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void aStoneFallsIntoTheHollowDugUnderItAndTheRespawnPanelThenReturnsTheDiggerToTheBaseWithoutTheBackpack()
	{
		MiningRun.startGame();
		SaveWorld world = PlayerController.world();
		Player player = InGameController.getPlayer();
		ArrowMoveController outward = MiningRun.driveOut();
		int side = outward == DiggerInputManager.input().rightArrow ? 1 : -1;
		// The column beside the digger on the side it drove toward.
		int x = player.getPlayerFieldX() + side;
		// A stone at row -1 and ground at row -3. Digging down twice and then sideways into row -2
		// hollows out the field under the stone.
		GameWorldHelper.updateWorld(MineralType.MineralStone_0, x, -1);
		GameWorldHelper.updateWorld(MineralType.MineralGroundOnly, x, -3);
		Assert.True(MiningRun.digDown(MineralType.MineralGroundOnly));
		Assert.True(MiningRun.digDown(MineralType.Mineral_3));
		Assert.True(MiningRun.dig(outward, side, MineralType.MineralGroundOnly));
		// Adds 1000 coins so the death fee is a visible amount.
		GUtils.changeValueFor(GameIds.Ico_Coins, 1000);
		long money = GC.game().money;

		Assert.True(GameRun.runUntil(() => GameWorldHelper.getWorld(x, -2) == MineralType.MineralStone_0, 150));
		Assert.True(player.isPlayerDead());
		Assert.True(GameRun.runUntil(() => Object.FindObjectOfType<RespawnGUI>() != null && Object.FindObjectOfType<RespawnGUI>().isUIActive(), 100));
		Assert.True(GameRun.tap(RespawnGUI.create(), "btnClose"));
		Assert.True(GameRun.runUntil(() => player.isReadyToPlay(), 100));

		Assert.Equal(0, PlayerController.get().getCurrentMineralCapacity());
		// A death costs 10% of the coins, truncated by the long cast. With 1005 coins, 100.5
		// becomes 100 and 905 remain.
		Assert.Equal(money - (long)(money * 0.1f), GC.game().money);
		Assert.Equal(PlayerController.get().getMaxLife(), world.activeLife);
		// Field x, -2, where the stone landed on the digger, becomes MineralDeath. The digger
		// returns to base 0 with full life and an empty backpack.
		Assert.Equal(MineralType.MineralDeath, GameWorldHelper.getWorld(x, -2));
		Assert.Equal(world.baseBuildings[0].getWorldPosition(), (Vector2)player.transform.position);
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void theDiggerDriftsOnInASlowFallAndATwoFieldDropNeitherHurtsNorHoldsIt()
	{
		MiningRun.startGame();
		Player player = InGameController.getPlayer();
		DiggerInputManager input = DiggerInputManager.input();
		ArrowMoveController outward = MiningRun.driveOut();
		// The top arrow for 10 frames lifts the digger, then the outward arrow holds for 8 frames.
		MiningRun.hold(input.topArrow, () => false, 10);
		MiningRun.hold(outward, () => false, 8);
		Assert.True(GameRun.runUntil(() => player.getPlayerVelY() < 0f, 30));
		float x = player.transform.position.x;
		Assert.True(GameRun.runUntil(() => player.getPlayerVelY() < -3f, 30));
		// By the time it falls faster than -3 the digger has moved more than one unit sideways, so
		// it drifts during the fall.
		Assert.True(Mathf.Abs(player.transform.position.x - x) > 1f);
		Assert.True(GameRun.runUntil(() => player.getPlayerVelY() == 0f && player.getPlayerVelX() == 0f, 90));

		int side = outward == input.rightArrow ? 1 : -1;
		int fieldX = player.getPlayerFieldX() + side;
		// Beside the digger, rows -2 and -3 are empty over ground at -4. A side dig at row -1
		// therefore drops the digger two fields, to row -3.
		GameWorldHelper.updateWorld(MineralType.MineralEmpty, fieldX, -2);
		GameWorldHelper.updateWorld(MineralType.MineralEmpty, fieldX, -3);
		GameWorldHelper.updateWorld(MineralType.MineralGroundOnly, fieldX, -4);
		Assert.True(MiningRun.digDown(MineralType.MineralGroundOnly));
		float life = PlayerController.world().activeLife;
		Assert.True(MiningRun.dig(outward, side, MineralType.MineralGroundOnly));
		// Records whether control was blocked after a hit on any of the next 60 frames.
		bool held = false;
		GameRun.runUntil(() => {
			held |= GC.get().blockControllAfterHit;
			return false;
		}, 60);
		Assert.Equal(-3, player.getPlayerFieldY());
		Assert.False(held);
		Assert.Equal(life, PlayerController.world().activeLife);
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void aDynamiteStoneFallingAtTheRightEdgeBlastsNothingOnTheLeftEdge()
	{
		MiningRun.startGame();
		int edge = PlayerController.world().xSize - 1;
		// Moved three fields from the right edge and given 40 frames to settle before the ready
		// check.
		InGameController.get().teleportPlayerTo(edge - 3, 0);
		GameRun.runUntil(() => false, 40);
		Assert.True(GameRun.runUntil(() => InGameController.getPlayer().isReadyToPlay(), 100));
		// Ground in the left edge column (x 0, rows -3 to -5), so a blast reaching across the edge
		// would show there.
		for (int y = -3; y >= -5; y--) {
			GameWorldHelper.updateWorld(MineralType.MineralGroundOnly, 0, y);
		}
		// In the right edge column, rows -2 and -3 are empty over ground at -4. The stone written
		// at row -1 falls there and blasts.
		GameWorldHelper.updateWorld(MineralType.MineralEmpty, edge, -2);
		GameWorldHelper.updateWorld(MineralType.MineralEmpty, edge, -3);
		GameWorldHelper.updateWorld(MineralType.MineralGroundOnly, edge, -4);

		GameWorldHelper.updateWorld(MineralType.MineralExplosionStone_0, edge, -1);

		// The blast reaches row -4, while the left column at x 0 must stay ground.
		Assert.True(GameRun.runUntil(() => GameWorldHelper.getWorld(edge, -4) == MineralType.MineralExplosion, 300));
		for (int y = -3; y >= -5; y--) {
			Assert.Equal(MineralType.MineralGroundOnly, GameWorldHelper.getWorld(0, y));
		}
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void theWorldInPlaySurvivesASaveAndALoad()
	{
		MiningRun.startGame();
		MiningRun.driveOut();
		int x = InGameController.getPlayer().getPlayerFieldX();
		MiningRun.digDown(MineralType.Mineral_3);
		// Life drops by 20 so it differs from full life in the save.
		PlayerController.get().playerLostLifes(20);
		SaveWorld before = PlayerController.world();

		// The game drops a save made within 5 s of the last one.
		PlayerPrefs.DeleteKey("getLastSaveInSec");
		// Pausing writes the save. The loop polls the file until the saved world holds the
		// Mineral_3.
		Assert.True(MiningRun.tap("btnPause"));
		Assert.True(GameRun.runUntil(() => {
			SaveWorld saved = TORVOROFilesUtils.Load<SaveWorld>("gameSave", "saves/");
			return saved != null && saved.activeBackpackMinerals[3] == 1;
		}, 60));
		PlayerController.get().load();
		SaveWorld after = PlayerController.world();

		// load builds a new world object whose fields, backpack, life, fuel, position, goals and
		// bases equal those saved.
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
	public void theWorldCanBeFinishedOnlyWithAllGoalsResumedOrLeftForTheNextPart()
	{
		MiningRun.startGame();
		// Depth and fields are done but minerals are not: 2 of 3 goals, and finishing is refused.
		PlayerController.get().callUpdateDiggingDeepGoal(150);
		PlayerController.get().callUpdateDiggingFieldNumberGoal(100);
		Assert.True(MiningRun.tap("btnUserPanel"));
		PlayerStatsGUI stats = Object.FindObjectOfType<PlayerStatsGUI>();
		Assert.Equal("2 / 3", stats.lFinishedGoalsAllGoals.text);
		Assert.False(GameRun.tap(stats, "btnFinishWorld"));
		Assert.True(GameRun.tap(GameUserUI.create(), "btnClose"));

		PlayerController.get().callUpdateMineralsFindGoal(20);
		Assert.True(MiningRun.tap("btnUserPanel"));
		// With the minerals goal done, finishing marks level 0 as passed and opens the finish
		// panel.
		Assert.True(GameRun.tap(stats, "btnFinishWorld"));
		FinishWorldGUI finish = FinishWorldGUI.create();
		Assert.True(GC.game().isLevelPassed(0));
		Assert.True(GameRun.runUntil(() => GameRun.button<ItemStatsScript>(finish, 0) != null, 90));
		Assert.True(GameRun.tap(GameRun.button<ItemStatsScript>(finish, 0), "btnTooltip"));
		// Several tooltip objects may exist; only the active one is read.
		TORVOROToolTipInterface tooltip = System.Array.Find(Object.FindObjectsOfType<TORVOROToolTipInterface>(), t => t.gameObject.activeSelf);
		Assert.Equal("Reach the given depth.", tooltip.tooltipText.text);
		Assert.True(GameRun.tap(tooltip, "btnClose"));
		// Retries until btnLeft takes the tap. Left returns to the running game at normal time
		// scale.
		Assert.True(GameRun.runUntil(() => GameRun.tap(finish, "btnLeft"), 90));
		Assert.False(finish.gameObject.activeSelf);
		Assert.True(UIController.getUI().isGameUIOpened());
		Assert.Equal(1f, Time.timeScale);

		Assert.True(MiningRun.tap("btnUserPanel"));
		Assert.True(GameRun.tap(stats, "btnFinishWorld"));
		// Right ends the world and opens the city's panel on part 1, with Play shown.
		Assert.True(GameRun.runUntil(() => GameRun.tap(finish, "btnRight"), 90));
		Assert.True(GameRun.runUntil(Scenes.cityStarted, 100));
		ChoosePlayerAndMapGUI choose = Object.FindObjectOfType<ChoosePlayerAndMapGUI>();
		Assert.Equal(1, choose.getSelectedWorldPart());
		Assert.True(choose.btnPlay.activeSelf);
		Assert.Equal(0, Engine.exceptionCount);
	}
}

/// <summary>
/// Starts the mining game as the player does: the city, the world-part panel's Play, scene 2, the
/// game tutorial closed. The digger is then driven with the on-screen arrows.
/// </summary>
static class MiningRun
{
	/// <summary>
	/// Runs inCity, if given, in the city before Play. It then waits up to 300 frames for the
	/// digger to be ready and closes the game tutorial.
	/// </summary>
	public static void startGame(System.Action inCity = null)
	{
		GameRun.startCity();
		TORVORO.conf().updateDailyRewardLastDate();
		if (inCity != null) {
			inCity();
		}
		play();
		Assert.True(GameRun.runUntil(() => InGameController.getPlayer() != null && InGameController.getPlayer().isReadyToPlay(), 300), "the game did not start");
		GameRun.closeTutorial();
	}

	/// <summary>
	/// Starts the game with the dynamite given in the second slot and the digger driven out.
	/// </summary>
	public static void startWithDynamite(short count)
	{
		startGame();
		PlayerController.get().addActionNumberForId(GameIds.ActionDynamite, count);
		PlayerController.get().setActiveActionByIdAndPos((int)GameIds.ActionDynamite, 1);
		driveOut();
	}

	/// <summary>
	/// From the city with its tutorial shown: the world-part building and Play.
	/// </summary>
	public static void play()
	{
		GameRun.closeTutorial();
		GameRun.tapBuilding(BuildingInMapType.BuildingTeleport);
		Assert.True(GameRun.tap(ChoosePlayerAndMapGUI.create(), "btnPlay"));
	}

	public static bool tap(string button)
	{
		// Taps the named child of the game UI.
		return GameRun.tap(UIController.getUI().getGameUI(), button);
	}

	public static BtnInGameActionScript slot(int position)
	{
		// Slot buttons are children named Action followed by the position.
		return UIController.getUI().getGameUI().transform.Find("Action" + position).GetComponent<BtnInGameActionScript>();
	}

	/// <summary>
	/// Taps the action slot once it takes taps.
	/// </summary>
	public static bool useAction(int position)
	{
		UIButton button = slot(position).GetComponent<UIButton>();
		// The slot takes taps only once both its UIButton and its collider are enabled.
		Assert.True(GameRun.runUntil(() => button.enabled && button.GetComponent<BoxCollider>().enabled, 200), "the slot is not ready");
		return tap("Action" + position);
	}

	/// <summary>
	/// A finger held on an arrow once it shows: NGUI's camera sends it OnPress(true), the frames run
	/// until done or for the count given, then OnPress(false). Returns whether done was reached.
	/// </summary>
	public static bool hold(ArrowMoveController arrow, System.Func<bool> done, int frames)
	{
		Assert.True(GameRun.runUntil(() => arrow.gameObject.activeInHierarchy && arrow.GetComponent<BoxCollider>().enabled, 10), "the arrow is not shown");
		arrow.gameObject.SendMessage("OnPress", true);
		bool reached = GameRun.runUntil(done, frames);
		arrow.gameObject.SendMessage("OnPress", false);
		return reached;
	}

	public static ArrowMoveController opposite(ArrowMoveController arrow)
	{
		DiggerInputManager input = DiggerInputManager.input();
		// Any arrow other than the right one gives the right arrow.
		return arrow == input.rightArrow ? input.leftArrow : input.rightArrow;
	}

	/// <summary>
	/// Drives out of the start base towards the middle of the world and waits until the digger
	/// stands; returns the arrow held.
	/// </summary>
	public static ArrowMoveController driveOut()
	{
		DiggerInputManager input = DiggerInputManager.input();
		Player player = InGameController.getPlayer();
		// Right when the digger is in the left half of the world, otherwise left.
		ArrowMoveController arrow = player.getPlayerFieldX() < PlayerController.world().xSize / 2 ? input.rightArrow : input.leftArrow;
		hold(arrow, () => false, 15);
		// After the 15 frames of holding, waits until the horizontal speed is 0.
		Assert.True(GameRun.runUntil(() => player.getPlayerVelX() == 0f, 90), "the digger did not stop");
		return arrow;
	}

	public static bool digDown(MineralType mineral, int frames = 60)
	{
		// Side 0 targets the field straight below.
		return dig(DiggerInputManager.input().bottomArrow, 0, mineral, frames);
	}

	/// <summary>
	/// Puts the mineral in the field below the digger (side 0) or beside it, holds the arrow until
	/// the drill starts and returns whether the field was dug out. A first find pauses the game
	/// under the congratulations popup, which the player taps away.
	/// </summary>
	public static bool dig(ArrowMoveController arrow, int side, MineralType mineral, int frames = 60)
	{
		Player player = InGameController.getPlayer();
		DiggerMove digger = player.GetComponentInChildren<DiggerMove>();
		int x = player.getPlayerFieldX() + side;
		// Side 0 digs the row below; a side dig stays on the digger's own row.
		int y = player.getPlayerFieldY() - (side == 0 ? 1 : 0);
		GameWorldHelper.updateWorld(mineral, x, y);
		// The hold ends as soon as the drill starts, so frames limits only how long it may take to
		// start.
		bool started = hold(arrow, digger.userIsDigging, frames);
		// Then up to 90 frames for the dig to finish.
		GameRun.runUntil(() => !digger.userIsDigging(), 90);
		// A time scale of 0 means the first-find popup has paused the game.
		if (Time.timeScale == 0f) {
			CongratsTextWithIconPopup found = Object.FindObjectOfType<CongratsTextWithIconPopup>();
			Assert.True(GameRun.runUntil(() => found.btnTapToHide.gameObject.activeSelf, 60));
			Assert.True(GameRun.tap(found, "btnTapToHide"));
		}
		// Success needs the drill to have started and the field to read empty afterwards.
		return started && GameWorldHelper.getWorld(x, y) == MineralType.MineralEmpty;
	}
}
