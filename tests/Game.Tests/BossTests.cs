/*
 * Plays the mammoth boss fight end to end. startBossGame marks level 9 passed, sets user level 20,
 * picks item 10 at the teleport and waits until the digger is ready. enterCage teleports into the
 * cage and waits for boss mode, and putInFirstSlot equips an action and waits out its refresh.
 * throwBomb waits for the mammoth to come near before using slot 0. An action must be put in its
 * slot before throwBomb uses it. The boss becomes active only after the cage is entered.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BossTests
{
	private static void startBossGame()
	{
		GameRun.startCity();
		TORVORO.conf().updateDailyRewardLastDate();
		GC.game().setLevelAsPassed(9);
		GC.game().userLevel = 20;
		GameRun.closeTutorial();
		GameRun.tapBuilding(BuildingInMapType.BuildingTeleport);
		ChoosePlayerAndMapGUI choose = ChoosePlayerAndMapGUI.create();
		// Chooses the item at index 10 of the map chooser before tapping Play.
		Assert.True(GameRun.tap(choose.getObjectAt(10).transform, "btnItem"));
		Assert.True(GameRun.tap(choose, "btnPlay"));
		// Waits within a limit of 300 for a player that exists and is ready; the message reports a
		// start that never happens.
		Assert.True(GameRun.runUntil(() => InGameController.getPlayer() != null && InGameController.getPlayer().isReadyToPlay(), 300), "the game did not start");
		GameRun.closeTutorial();
	}

	private static void enterCage()
	{
		// Position 10,104 must switch the game into boss mode within the limit.
		InGameController.get().teleportPlayerTo(10, 104);
		Assert.True(GameRun.runUntil(() => BossCageController.isBossMode(), 100), "the digger did not enter the cage");
	}

	// An action put in the first slot takes its refresh before the first use.
	private static void putInFirstSlot(GameIds action, short count)
	{
		PlayerController.get().addActionNumberForId(action, count);
		PlayerController.get().setActiveActionByIdAndPos((int)action, 0);
		GameObject refresh = MiningRun.slot(0).icoRefreshable.gameObject;
		// Both waits are needed: the refresh icon first appears, then disappears, and only then is
		// the action usable.
		Assert.True(GameRun.runUntil(() => refresh.activeSelf, 10));
		Assert.True(GameRun.runUntil(() => !refresh.activeSelf, 200));
	}

	// The bomb in the first slot goes off where the digger stands; the blast reaches a mammoth that has come close.
	private static void throwBomb()
	{
		BossController boss = BossCageController.getBossController();
		// The mammoth counts as close once its x distance to the digger is under 4.
		Assert.True(GameRun.runUntil(() => boss.getDistanceXToPlayer() < 4f, 150), "the mammoth did not come");
		Assert.True(MiningRun.useAction(0));
		// Using the action shows the player's boss particles. Two further steps run before the
		// caller checks the result.
		Assert.True(InGameController.getPlayer().bossStartStopParticles.gameObject.activeSelf);
		GameRun.runUntil(() => false, 2);
	}

	[Fact]
	public void theMammothWakesInItsCageTakesBombsAndItsLifeShowsInTheGame()
	{
		startBossGame();
		BossController boss = BossCageController.getBossController();
		Assert.IsType<MamutController>(boss);
		Assert.False(boss.gameObject.activeSelf);
		// Before the fight, the cell one right of and one below the restart position is ground
		// only. After a kill, the second test expects immortal base here.
		Assert.Equal(MineralType.MineralGroundOnly, GameWorldHelper.getWorld(PlayerController.boss().diggerRestartX + 1, -PlayerController.boss().diggerRestartY - 1));
		putInFirstSlot(GameIds.ActionDynamite, 2);

		enterCage();
		Assert.True(boss.gameObject.activeSelf);
		// The boss starts at 30,-106 and must walk left past x 20 while staying at y -106.
		Assert.Equal(new Vector3(30, -106), boss.transform.position);
		BossLifeScript life = UIController.getUI().getGameUI().bossLifeScript;
		Assert.True(GameRun.runUntil(() => life.gameObject.activeSelf, 30));
		Assert.Equal(1f, life.lifeBar.value);
		Assert.True(GameRun.runUntil(() => boss.transform.position.x < 20f, 120), "the mammoth did not walk");
		Assert.Equal(-106f, boss.transform.position.y, 3);

		throwBomb();
		float[] mamut = TORVORO.data().getFArray("mamutInfo");
		// Expected life fraction after one dynamite is 1 minus action 0's first boss hit times
		// mamutInfo[4], divided by mamutInfo[0]. For example, a hit of 10 and a factor of 2
		// against a life of 100 leaves 0.8.
		float expected = 1 - GameData.getActionById(0).actions_boss_hit[0] * mamut[4] / mamut[0];
		Assert.Equal(expected, boss.getCurrentBossLifeValue(), 4);
		Assert.True(GameRun.runUntil(() => life.lifeBar.value < 1f, 30));
		Assert.Equal(expected, life.lifeBar.value, 4);
		// One of the two dynamites has been used.
		Assert.Equal(1, PlayerController.get().getActionNumberForId(GameIds.ActionDynamite));
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void aKilledMammothCountsForTheGoalStaysDeadAndSealsItsCageBehindTheDigger()
	{
		startBossGame();
		BossController boss = BossCageController.getBossController();
		GC.game().actionLevels[GameProgress.actionIndex(GameIds.ActionMegaBomb)] = 4;
		putInFirstSlot(GameIds.ActionMegaBomb, 10);
		// The shield holds the mammoth's blows over the three bombs' refreshes.
		PlayerController.get().setAura(GameIds.ActionArmorHit, 3000);
		enterCage();

		// At most ten bombs, each after 18 steps of waiting, stopping as soon as the life reaches
		// zero.
		for (int n = 0; n < 10 && boss.getCurrentBossLifeValue() > 0; n++) {
			GameRun.runUntil(() => false, 18);
			throwBomb();
		}
		Assert.Equal(0f, boss.getCurrentBossLifeValue());
		Assert.False(InGameController.getPlayer().isPlayerDead());
		Assert.True(GameRun.runUntil(() => PlayerController.boss().wasBossKilled, 10));
		// The goal index is the Beat Boss id minus the Dig Deep id, and one kill makes its value
		// 1.
		Assert.Equal(1, PlayerController.world().getGoalValueFor(GameIds.Goal_Beat_Boss - GameIds.Goal_Dig_Deep));

		// Leaving the cage ends boss mode and turns the cell beside the restart field into
		// immortal base, sealing the cage.
		InGameController.get().teleportPlayerTo(20, 50);
		Assert.True(GameRun.runUntil(() => !BossCageController.isBossMode(), 100));
		int x = PlayerController.boss().diggerRestartX + 1;
		int y = -PlayerController.boss().diggerRestartY - 1;
		Assert.True(GameRun.runUntil(() => GameWorldHelper.getWorld(x, y) == MineralType.MineralImmortal_Base, 30));
		Assert.False(boss.gameObject.activeSelf);

		// Entering the cage again does not bring the killed boss back.
		enterCage();
		GameRun.runUntil(() => false, 5);
		Assert.False(boss.gameObject.activeSelf);
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void leavingTheFightAsksFirstAndADiggerKilledInTheCageRespawnsOnAClearedRestartField()
	{
		startBossGame();
		BossController boss = BossCageController.getBossController();
		BossData data = PlayerController.boss();
		enterCage();
		// A mineral is put on the restart field so the respawn below can be seen clearing it.
		GameWorldHelper.updateWorld(MineralType.Mineral_3, data.diggerRestartX, -data.diggerRestartY);

		Assert.True(MiningRun.tap("btnPause"));
		Assert.True(GameRun.tap(PauseGUI.create(), "btnMainMenu"));
		// Main Menu asks with the leave-boss-fight dialog, and answering No keeps scene 2 active.
		Assert.True(GameRun.tap(GameRun.shownDialog(TORVOROLoc.Get("dialog_leave_boss_fight")), "btnNO"));
		GameRun.runUntil(() => false, 10);
		Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
		Assert.True(GameRun.tap(PauseGUI.create(), "btnContinue"));

		// With life at 1 the mammoth soon kills the digger. A death does not count as a kill or
		// toward the goal.
		PlayerController.world().activeLife = 1;
		Assert.True(GameRun.runUntil(() => Object.FindObjectOfType<RespawnGUI>() != null, 300), "the mammoth did not kill the digger");
		Assert.False(data.wasBossKilled);
		Assert.Equal(0, PlayerController.world().getGoalValueFor(GameIds.Goal_Beat_Boss - GameIds.Goal_Dig_Deep));

		// Adds diamonds for the paid respawn.
		GUtils.changeValueFor(GameIds.Ico_Diamonds, 1000);
		Assert.True(GameRun.tap(RespawnGUI.create(), "btnRespawn"));
		Assert.True(GameRun.runUntil(() => InGameController.getPlayer().isReadyToPlay(), 100));
		// The digger respawns half a cell right of the restart position, and that field is
		// cleared. Boss mode then ends, and the boss is inactive again at full life.
		Assert.Equal((Vector2)data.getDiggerRestartPosition() + new Vector2(0.5f, 0), (Vector2)InGameController.getPlayer().transform.position);
		Assert.Equal(MineralType.MineralEmpty, GameWorldHelper.getWorld(data.diggerRestartX, -data.diggerRestartY));
		Assert.True(GameRun.runUntil(() => !BossCageController.isBossMode(), 60));
		Assert.False(boss.gameObject.activeSelf);
		Assert.Equal(1f, boss.getCurrentBossLifeValue());
		Assert.Equal(0, Engine.exceptionCount);
	}

}
