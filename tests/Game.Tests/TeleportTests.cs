using UnityEngine;
using Xunit;

public class TeleportTests
{
	[Fact]
	public void aBaseIsBuiltForItsCostAndTheTeleportPanelTakesTheDiggerBetweenBases()
	{
		MiningRun.startGame();
		SaveWorld world = PlayerController.world();
		BuildData base1 = world.baseBuildings[1];
		GameGUI gui = UIController.getUI().getGameUI();
		InGameController.get().teleportPlayerTo(base1.baseTeleportX, base1.baseTeleportY);
		Assert.True(GameRun.runUntil(() => gui.shopButtonsScript.buttons[1].activeSelf, 100));
		long money = GC.game().money;
		foreach (TypeValueData cost in GameData.getWorldPartFor(0).baseBuildCost) {
			for (int i = 0; (int)cost.type <= 30 && i < cost.needValue; i++) {
				PlayerController.get().playerAddMineral((int)cost.type);
			}
			if ((int)cost.type > 30) {
				GUtils.changeValueFor(cost.type, cost.needValue);
			}
		}

		gui.onClickedBaseBuild();
		BuildBaseGUI build = Object.FindObjectOfType<BuildBaseGUI>();
		Assert.True(build.btnBuildBase.activeSelf);
		build.onClickedBuild();

		Assert.True(base1.isBuild);
		Assert.Equal(money, GC.game().money);
		Assert.Equal(0, GC.game().wood);
		Assert.Equal(0, PlayerController.get().getCurrentMineralCapacity());
		Assert.True(GameRun.runUntil(() => gui.shopButtonsScript.buttons[0].activeSelf, 30));

		gui.onClickedTeleport();
		TeleportGUI teleport = Object.FindObjectOfType<TeleportGUI>();
		Assert.False(teleport.basesTeleports[2].GetComponent<UIButton>().enabled);
		teleport.basesTeleports[0].onClickedButton();
		Assert.True(GameRun.runUntil(() => InGameController.getPlayer().isReadyToPlay() && InGameController.getPlayer().getPlayerFieldY() == 0, 100));
		Assert.Equal(world.baseBuildings[0].getWorldPosition(), (Vector2)InGameController.getPlayer().transform.position);
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void aStationTeleportStandsOnlyOnAnEmptyFieldAndFallsWhenTheFieldBelowIsEmptied()
	{
		MiningRun.startGame();
		SaveWorld world = PlayerController.world();
		PlayerController.get().addActionNumberForId(GameIds.ActionStationTeleport, 2);
		MiningRun.driveOut();
		int x = InGameController.getPlayer().getPlayerFieldX();
		Assert.True(MiningRun.digDown(MineralType.MineralGroundOnly));
		Assert.True(GUtils.executeActionWithId(GameIds.ActionStationTeleport));
		Assert.Equal(MineralType.MineralTeleport, GameWorldHelper.getWorld(x, -1));
		Assert.True(world.baseBuildings[SaveWorld.BASES].isBuild);
		Assert.Equal(x, world.baseBuildings[SaveWorld.BASES].baseTeleportX);
		Assert.Equal(1, world.baseBuildings[SaveWorld.BASES].baseTeleportY);

		Assert.False(GUtils.executeActionWithId(GameIds.ActionStationTeleport));
		Object.FindObjectOfType<TORVORODialogBase>().onClickedOK();
		Assert.Equal(1, PlayerController.get().getActionNumberForId(GameIds.ActionStationTeleport));

		GameWorldHelper.updateWorld(MineralType.MineralEmpty, x, -2);
		Assert.True(GameRun.runUntil(() => GameWorldHelper.getWorld(x, -1) != MineralType.MineralTeleport, 30));
		UIController.getUI().getGameUI().onClickedTeleport();
		Assert.True(Object.FindObjectOfType<TeleportGUI>().lNoTeleports.activeSelf);
		Assert.False(world.baseBuildings[SaveWorld.BASES].isBuild);
	}
}
