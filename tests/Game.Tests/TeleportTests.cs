/*
 * Covers two ways of building a base in the mining scene. A regular base is built from its build
 * button once its cost is in hand. A station teleport is placed from an action slot, lets the
 * digger travel to another base, and falls when the field under it is cleared. Resources are
 * supplied directly through PlayerController and GUtils, so each test asserts exact balances after
 * the build.
 */
using UnityEngine;
using Xunit;

public class TeleportTests
{
	[Fact]
	public void aBaseIsBuiltForItsCostFromTheBuildButtonOfTheUnbuiltBase()
	{
		MiningRun.startGame();
		SaveWorld world = PlayerController.world();
		BuildData base1 = world.baseBuildings[1];
		GameGUI gui = UIController.getUI().getGameUI();
		InGameController.get().teleportPlayerTo(base1.baseTeleportX, base1.baseTeleportY);
		// After the teleport, shop button 1 appears once the player stands at the unbuilt base.
		// The enter button is refused because there is nothing built to enter yet.
		Assert.True(GameRun.runUntil(() => gui.shopButtonsScript.buttons[1].activeSelf, 100));
		Assert.False(MiningRun.tap("btnEnterBase"));
		// Money is recorded before the cost is supplied. If money is part of the cost it is added
		// and then spent, so the balance returns to this value.
		long money = GC.game().money;
		foreach (TypeValueData cost in GameData.getWorldPartFor(0).baseBuildCost) {
			// Cost types up to 30 are added one unit at a time to the digger's mineral cargo. The
			// loop condition skips larger types, which the if below adds as a lump sum.
			for (int i = 0; (int)cost.type <= 30 && i < cost.needValue; i++) {
				PlayerController.get().playerAddMineral((int)cost.type);
			}
			if ((int)cost.type > 30) {
				GUtils.changeValueFor(cost.type, cost.needValue);
			}
		}

		Assert.True(MiningRun.tap("btnBuildBase"));
		BuildBaseGUI build = Object.FindObjectOfType<BuildBaseGUI>();
		Assert.True(GameRun.tap(build, "btnBuildBase"));

		Assert.True(base1.isBuild);
		Assert.Equal(money, GC.game().money);
		Assert.Equal(0, GC.game().wood);
		// The cost is supplied exactly, so the build leaves no wood and an empty cargo. Button 0
		// then appears because the base is now built.
		Assert.Equal(0, PlayerController.get().getCurrentMineralCapacity());
		Assert.True(GameRun.runUntil(() => gui.shopButtonsScript.buttons[0].activeSelf, 30));
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void aStationTeleportIsBuiltFromASlotSwitchesOnAndTakesTheDiggerToABaseAndFallsWhenTheFieldBelowIsEmptied()
	{
		MiningRun.startGame();
		SaveWorld world = PlayerController.world();
		// Two teleport charges go into action slot 0, so one is still left after the first build
		// and the second use can be checked for refusal.
		PlayerController.get().addActionNumberForId(GameIds.ActionStationTeleport, 2);
		PlayerController.get().setActiveActionByIdAndPos((int)GameIds.ActionStationTeleport, 0);
		ArrowMoveController outward = MiningRun.driveOut();
		int x = InGameController.getPlayer().getPlayerFieldX();
		Assert.True(MiningRun.digDown(MineralType.MineralGroundOnly));
		Assert.True(MiningRun.useAction(0));
		// The teleport is placed in the world cell at row -1 under the digger's column. That
		// registers base BASES with its teleport coordinates at (x, 1).
		Assert.Equal(MineralType.MineralTeleport, GameWorldHelper.getWorld(x, -1));
		Assert.True(world.baseBuildings[SaveWorld.BASES].isBuild);
		Assert.Equal(x, world.baseBuildings[SaveWorld.BASES].baseTeleportX);
		Assert.Equal(1, world.baseBuildings[SaveWorld.BASES].baseTeleportY);
		TeleportOnOffScript shown = System.Array.Find(Object.FindObjectsOfType<TeleportOnOffScript>(), t => t.gameObject.activeInHierarchy);
		Assert.True(shown.topAnimator.enabled);
		Assert.Equal("TeleportAnim", shown.topAnimator.lastTrigger);
		// The top animator plays TeleportAnim and then turns itself off and clears the top sprite.
		// This can take up to 160 steps.
		Assert.True(GameRun.runUntil(() => !shown.topAnimator.enabled, 160));
		Assert.Null(shown.topSprite.sprite);

		Assert.True(MiningRun.useAction(0));
		// The cell is already taken by the first teleport, so this use only shows the refusal
		// dialog and the charge count stays at 1.
		Assert.True(GameRun.tap(GameRun.shownDialog(TORVOROLoc.Get("dialog_cant_build_teleport_place_is_not_empty")), "btnOK"));
		Assert.Equal(1, PlayerController.get().getActionNumberForId(GameIds.ActionStationTeleport));

		Assert.True(GameRun.runUntil(() => MiningRun.tap("btnTeleport"), 30));
		TeleportGUI teleport = Object.FindObjectOfType<TeleportGUI>();
		// Base 2 has no teleport, so its entry is not tappable. Base 0 is, and travel takes the
		// player through a not-ready phase before being ready again at base 0's position.
		Assert.False(GameRun.tap(teleport.basesTeleports[2], "unlockedObj"));
		Assert.True(GameRun.tap(teleport.basesTeleports[0], "unlockedObj"));
		Player player = InGameController.getPlayer();
		Assert.True(GameRun.runUntil(() => !player.isReadyToPlay(), 60));
		Assert.True(GameRun.runUntil(() => player.isReadyToPlay(), 60));
		Assert.Equal(world.baseBuildings[0].getWorldPosition(), (Vector2)player.transform.position);

		// The digger is driven back to within 4 columns of the teleport. Emptying the cell at row
		// -2 then removes its support, and the teleport cell must change within 30 steps.
		MiningRun.hold(outward, () => Mathf.Abs(player.getPlayerFieldX() - x) < 4, 60);
		GameWorldHelper.updateWorld(MineralType.MineralEmpty, x, -2);
		Assert.True(GameRun.runUntil(() => GameWorldHelper.getWorld(x, -1) != MineralType.MineralTeleport, 30));
		Assert.Equal(0, Engine.exceptionCount);
	}
}
