/*
 * Drives the mining game's backpack and base shop through taps. Minerals are added to the player,
 * and the backpack panel shows their counts, names and capacity along with tooltips. The base shop
 * sells all minerals for their summed value. Refuelling and repair are refused unless the whole
 * price can be paid. Grid rows are bound only when the layout or a frame runs, so the tests call
 * refreshGrid or run frames before reading a row. A row scrolled out of view returns null from
 * getObjectByBtnId.
 */
using UnityEngine;
using Xunit;

public class BackpackTests
{
	[Fact]
	public void theBackpackShowsTheMineralsAndTheBaseShopBuysThemForTheirValue()
	{
		MiningRun.startGame();
		// Adds two minerals of id 3 and one of id 5, three in all; the counts and the 3/max
		// capacity label below depend on this.
		PlayerController.get().playerAddMineral(3);
		PlayerController.get().playerAddMineral(3);
		PlayerController.get().playerAddMineral(5);

		Assert.True(MiningRun.tap("btnBackpack"));
		BackpackGUI backpack = Object.FindObjectOfType<BackpackGUI>();
		// NGUI's layout moves the scroll view as it shows, which binds the grid's rows; the
		// stand-in has no layout, so the rows are bound here.
		backpack.refreshGrid();
		BtnBackpackMineral iron = (BtnBackpackMineral)backpack.gridPanel.getObjectByBtnId(3);
		Assert.Equal("2", iron.tvCount.text);
		Assert.Equal("Iron", iron.tvName.text);
		Assert.Equal("1", ((BtnBackpackMineral)backpack.gridPanel.getObjectByBtnId(5)).tvCount.text);
		// The capacity label reads current count over maximum, for example 3/max after these three
		// minerals.
		Assert.Equal("3/" + PlayerController.get().getMaxMineralCapacity(), backpack.icoValueMinerals.lValue.text);
		Assert.True(GameRun.tap(backpack.icoValueMinerals, "btnTooltip"));
		// Several tooltip objects can exist, so the one left active after the tap is taken.
		TORVOROToolTipInterface capacity = System.Array.Find(Object.FindObjectsOfType<TORVOROToolTipInterface>(), t => t.gameObject.activeSelf);
		Assert.Equal("How many minerals the digger can carry.", capacity.tooltipText.text);
		Assert.True(GameRun.tap(capacity, "btnClose"));
		Assert.True(GameRun.tap(iron.transform, "btnTooltip"));
		MineralsTooltip tooltip = Object.FindObjectOfType<MineralsTooltip>();
		// The mineral tooltip shows its price as the localized unknown text in upper case.
		Assert.Equal(TORVOROLoc.Get("global_price") + ": " + TORVOROLoc.Get("global_unknown").ToUpper(), tooltip.lPrice.text);
		Assert.True(GameRun.tap(tooltip, "btnClose"));
		Assert.False(tooltip.gameObject.activeSelf);
		Assert.True(GameRun.tap(GameBackpackUI.create(), "btnClose"));
		// Closing the backpack must leave time running at normal speed.
		Assert.Equal(1f, Time.timeScale);

		long money = GC.game().money;
		// Expected sale total: twice the value of mineral 3 plus once the value of mineral 5, both
		// looked up with 0 as the second argument.
		ulong value = 2 * GUtils.getMineralValueFor(3, 0) + GUtils.getMineralValueFor(5, 0);
		// The base button is retried within a limit of 30 until the tap is taken.
		Assert.True(GameRun.runUntil(() => MiningRun.tap("btnEnterBase"), 30));
		RepairFuelSellGUI shop = Object.FindObjectOfType<RepairFuelSellGUI>();
		Assert.True(GameRun.tap(shop, "btnSellAll"));

		// Selling everything adds exactly the summed value and empties the backpack. After that,
		// Sell All no longer takes a tap.
		Assert.Equal(money + (long)value, GC.game().money);
		Assert.Equal(0, PlayerController.get().getCurrentMineralCapacity());
		Assert.True(shop.lNoMineralToSell.gameObject.activeSelf);
		Assert.Equal("You have no minerals to sell", shop.lNoMineralToSell.text);
		Assert.False(GameRun.tap(shop, "btnSellAll"));
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void refuelAndRepairArePaidInFullOrRefused()
	{
		MiningRun.startGame();
		SaveWorld world = PlayerController.world();
		// Fuel is set 30 below the maximum and coins are then set to zero, so the 30-unit refill
		// price cannot be paid.
		world.activeFuel = PlayerController.get().getMaxFuel() - 30;
		// Adding the negated balance brings the coins to exactly zero.
		GUtils.changeValueFor(GameIds.Ico_Coins, -GC.game().money);
		Assert.True(GameRun.runUntil(() => MiningRun.tap("btnEnterBase"), 30));
		RepairFuelSellGUI shop = Object.FindObjectOfType<RepairFuelSellGUI>();
		long price = GUtils.recountFuelPrice(30);
		Assert.Equal(price.ToString(), shop.icoValueRefill.lValue.text);
		// The tap is taken, but without coins the fuel does not change: refuelling is all or
		// nothing.
		Assert.True(GameRun.tap(shop, "btnRefill"));
		Assert.Equal(PlayerController.get().getMaxFuel() - 30, world.activeFuel);
		// Adding exactly the price lets the next refill fill the tank and leave zero coins. A
		// third refill tap is not taken.
		GUtils.changeValueFor(GameIds.Ico_Coins, price);
		Assert.True(GameRun.tap(shop, "btnRefill"));
		Assert.Equal(PlayerController.get().getMaxFuel(), world.activeFuel);
		Assert.Equal(0, GC.game().money);
		Assert.False(GameRun.tap(shop, "btnRefill"));
		Assert.True(GameRun.tap(GameShopUI.create(), "btnClose"));

		// Repair follows the same rule, paid in diamonds: life is set to half with no diamonds,
		// and the first repair changes nothing.
		world.activeLife = PlayerController.get().getMaxLife() / 2;
		GUtils.changeValueFor(GameIds.Ico_Diamonds, -GC.game().diamonds);
		Assert.True(MiningRun.tap("btnLifeFuel"));
		RepairRefuelDialog dialog = Object.FindObjectOfType<RepairRefuelDialog>();
		// Fuel is already full here, so the dialog's refill button does not take the tap.
		Assert.False(GameRun.tap(dialog, "btnRefill"));
		Assert.True(dialog.actualCostLife > 0);
		Assert.True(GameRun.tap(dialog, "btnRepair"));
		Assert.Equal(PlayerController.get().getMaxLife() / 2, world.activeLife);
		GUtils.changeValueFor(GameIds.Ico_Diamonds, dialog.actualCostLife);
		Assert.True(GameRun.tap(dialog, "btnRepair"));
		Assert.Equal(PlayerController.get().getMaxLife(), world.activeLife);
		Assert.Equal(0, GC.game().diamonds);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void aThrownMineralLeavesTheBackpackAndAFullBackpackTakesNoMore()
	{
		MiningRun.startGame();
		PlayerController.get().playerAddMineral(3);
		Assert.True(MiningRun.tap("btnBackpack"));
		BackpackGUI backpack = Object.FindObjectOfType<BackpackGUI>();
		backpack.refreshGrid();
		// Throwing the only mineral of id 3 empties the backpack and shows the no-minerals label.
		Assert.True(GameRun.tap(backpack.gridPanel.getObjectByBtnId(3), "btnThrow"));
		Assert.Equal(0, PlayerController.get().getMineralCountFor(3));
		Assert.True(backpack.lNoMinerals.gameObject.activeSelf);

		// Fills the backpack with mineral 4 up to getMaxMineralCapacity. Every add succeeds until
		// it is full, then playerAddMineral returns false and the count stays at max.
		int max = PlayerController.get().getMaxMineralCapacity();
		for (int i = 0; i < max; i++) {
			Assert.True(PlayerController.get().playerAddMineral(4));
		}
		Assert.False(PlayerController.get().playerAddMineral(4));
		Assert.Equal(max, PlayerController.get().getCurrentMineralCapacity());
	}

	[Fact]
	public void theBackpackOpensWithItsRowsFilledAndReopensAtItsTop()
	{
		MiningRun.startGame();
		// One each of minerals 1 to 8 gives eight rows.
		for (int mineral = 1; mineral <= 8; mineral++) {
			PlayerController.get().playerAddMineral(mineral);
		}
		GameGUI gui = UIController.getUI().getGameUI();
		Assert.True(GameRun.tap(gui, "btnBackpack"));
		BackpackGUI backpack = Object.FindObjectOfType<BackpackGUI>();
		// The panel resets its scroll again 50 ms after it opens.
		GameRun.runUntil(() => false, 3);
		Assert.Equal("1", ((BtnBackpackMineral)backpack.gridPanel.getObjectByBtnId(1)).tvCount.text);
		Assert.NotNull(backpack.gridPanel.getObjectByBtnId(8));

		// Scrolling down five cell heights moves row 1 out of view, so its object is no longer
		// bound.
		backpack.GetComponent<UIScrollView>().MoveAbsolute(new Vector3(0, 5 * backpack.gridPanel.cellHeight, 0));
		Engine.runFrame();
		Assert.Null(backpack.gridPanel.getObjectByBtnId(1));
		Assert.True(GameRun.tap(backpack.GetComponentInParent<GameBackpackUI>(), "btnClose"));
		// Reopening puts the scroll back at the top, so after one frame row 1 is bound again.
		Assert.True(GameRun.tap(gui, "btnBackpack"));
		Engine.runFrame();
		Assert.NotNull(backpack.gridPanel.getObjectByBtnId(1));
		Assert.Equal(0, Engine.exceptionCount);
	}
}
