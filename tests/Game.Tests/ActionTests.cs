/*
 * Buys actions in the base shop, places them in the in-game slots through the backpack and uses
 * them from the screen, checking counts, money and Time.timeScale along the way. openActionShop
 * enters the base within 30 steps and opens shop tab 1. Shop and picker buttons are identified by
 * an action's GameIds value minus 200, as FUEL shows.
 */
using UnityEngine;
using Xunit;

public class ActionTests
{
	private const int FUEL = (int)GameIds.ActionFuel - 200;

	private static GameShopUI openActionShop()
	{
		Assert.True(GameRun.runUntil(() => MiningRun.tap("btnEnterBase"), 30));
		GameShopUI shop = GameShopUI.create();
		Assert.True(GameRun.tapTab(shop, 1));
		return shop;
	}

	[Fact]
	public void anActionBoughtInTheBaseIsPutInTheThirdSlotFromTheBackpackAndUsedFromTheScreen()
	{
		MiningRun.startGame();
		GC.game().unlockActions(GameIds.ActionFuel);
		GUtils.changeValueFor(GameIds.Ico_Coins, 100000);
		long money = GC.game().money;

		GameShopUI shop = openActionShop();
		BuyActionsGUI buy = Object.FindObjectOfType<BuyActionsGUI>();
		Assert.True(GameRun.tap(buy.gridPanel.getObjectByBtnId(FUEL), "btnBuy"));
		Assert.Equal(1, PlayerController.get().getActionNumberForId(GameIds.ActionFuel));
		Assert.True(GC.game().money < money);
		Assert.True(GameRun.tap(shop, "btnClose"));

		Assert.True(MiningRun.tap("btnBackpack"));
		BackpackGUI backpack = Object.FindObjectOfType<BackpackGUI>();
		// Slot index 2 is the third slot. Tapping it opens the picker, whose first entry must be
		// the fuel just bought, and choosing that entry makes fuel the action at position 2.
		Assert.True(GameRun.tap(backpack.activeAction[2], "btnItem"));
		BackpackActionsChangeGUI picker = Object.FindObjectOfType<BackpackActionsChangeGUI>();
		Assert.Equal(FUEL, picker.getObjectAt(0).GetComponent<BtnBackpackActionsChoose>().getBtnId());
		Assert.True(GameRun.tap(picker.getObjectAt(0).transform, "btnItem"));
		Assert.Equal(GameIds.ActionFuel, PlayerController.get().getActiveUserActionForPos(2));
		Assert.True(backpack.activeAction[2].activeSprites.activeSelf);
		Assert.True(GameRun.tap(GameBackpackUI.create(), "btnClose"));
		// Closing the backpack must leave the game running; the next test shows the picker pausing
		// it at 0.
		Assert.Equal(1f, Time.timeScale);

		BtnInGameActionScript slot = MiningRun.slot(2);
		// Waits up to 120 steps for the slot to show a count of 1 and an enabled button.
		Assert.True(GameRun.runUntil(() => slot.tvCount.text == "1" && slot.GetComponent<UIButton>().enabled, 120));
		// Starting from 100 fuel, one use of the fuel action is expected to give 105 and to empty
		// the stock.
		PlayerController.world().activeFuel = 100;
		Assert.True(MiningRun.tap("Action2"));
		Assert.Equal(105, PlayerController.world().activeFuel);
		Assert.Equal(0, PlayerController.get().getActionNumberForId(GameIds.ActionFuel));
		TextGameScript[] console = Object.FindObjectOfType<InGameAnimControllerScript>().labelConsoleAnim;
		Assert.True(GameRun.runUntil(() => System.Array.Exists(console, label => label.GetComponent<UILabel>().text == "Used: Fuel"), 15));
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void anActionIsBoughtOnlyWithRoomAndMoneyAndIsNotOfferedForASecondSlot()
	{
		MiningRun.startGame();
		GC.game().unlockActions(GameIds.ActionFuel);
		GC.game().unlockActions(GameIds.ActionDynamite);
		// Changing coins by minus the current money brings them to 0, so the first buy must fail.
		GUtils.changeValueFor(GameIds.Ico_Coins, -GC.game().money);
		GameShopUI shop = openActionShop();
		Transform fuel = Object.FindObjectOfType<BuyActionsGUI>().gridPanel.getObjectByBtnId(FUEL).transform;
		Assert.True(GameRun.tap(fuel, "btnBuy"));
		Assert.Equal(0, PlayerController.get().getActionNumberForId(GameIds.ActionFuel));

		GUtils.changeValueFor(GameIds.Ico_Coins, 100000);
		// Filling the whole capacity with dynamite leaves no room. The buy is refused, the 100000
		// coins stay, and a no-room dialog must be dismissed.
		PlayerController.get().addActionNumberForId(GameIds.ActionDynamite, (short)PlayerController.get().getMaxActionsCapacity());
		Assert.True(GameRun.tap(fuel, "btnBuy"));
		Assert.Equal(0, PlayerController.get().getActionNumberForId(GameIds.ActionFuel));
		Assert.Equal(100000, GC.game().money);
		Assert.True(GameRun.tap(GameRun.shownDialog(TORVOROLoc.Get("dialog_no_more_place_for_item")), "btnOK"));
		Assert.True(GameRun.tap(shop, "btnClose"));

		PlayerController.get().setActiveActionByIdAndPos((int)GameIds.ActionDynamite, 0);
		// Opening the picker from slot 1 pauses the game with timeScale 0.
		Assert.True(GameRun.runUntil(() => GameRun.tap(MiningRun.slot(1), "btnAddAction"), 10));
		Assert.Equal(0f, Time.timeScale);
		BackpackActionsChangeGUI picker = Object.FindObjectOfType<BackpackActionsChangeGUI>();
		Assert.Equal(1, picker.positionOfButton);
		// Dynamite already sits in slot 0, so only fuel is offered and no second entry is shown.
		BtnBackpackActionsChoose offered = picker.getObjectAt(0).GetComponent<BtnBackpackActionsChoose>();
		Assert.Equal(FUEL, offered.getBtnId());
		Assert.False(picker.getObjectAt(1) != null && picker.getObjectAt(1).activeSelf);
		Assert.True(GameRun.tap(picker, "btnClose"));
		// Closing without a choice resumes at timeScale 1 and leaves slot 1 empty.
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(GameIds.ActionNone, PlayerController.get().getActiveUserActionForPos(1));
	}

	[Fact]
	public void aSlotStaysOffWhileItsRefreshOverlayShows()
	{
		MiningRun.startGame();
		PlayerController.get().addActionNumberForId(GameIds.ActionFuel, 2);
		PlayerController.get().setActiveActionByIdAndPos((int)GameIds.ActionFuel, 2);
		Assert.True(MiningRun.useAction(2));
		Assert.Equal(1, PlayerController.get().getActionNumberForId(GameIds.ActionFuel));
		BtnInGameActionScript slot = MiningRun.slot(2);

		// After five frames the refresh overlay is up. A tap on the slot then goes through but
		// uses nothing, so the count stays 1.
		GameRun.runUntil(() => false, 5);
		Assert.True(slot.icoRefreshable.gameObject.activeSelf);
		Assert.True(MiningRun.tap("Action2"));
		Assert.Equal(1, PlayerController.get().getActionNumberForId(GameIds.ActionFuel));

		Assert.True(MiningRun.useAction(2));
		Assert.Equal(0, PlayerController.get().getActionNumberForId(GameIds.ActionFuel));
	}

	[Fact]
	public void theBaseShopSellsTheTeleportAtItsOwnPrice()
	{
		MiningRun.startGame();
		GC.game().unlockActions(GameIds.ActionTeleport);
		GUtils.changeValueFor(GameIds.Ico_Coins, 100000);
		long money = GC.game().money;
		openActionShop();
		int teleport = (int)GameIds.ActionTeleport - 200;

		Assert.True(GameRun.tap(Object.FindObjectOfType<BuyActionsGUI>().gridPanel.getObjectByBtnId(teleport), "btnBuy"));

		// The charge must equal the teleport's own cost after getRecountedUpdatePrice.
		Assert.Equal(money - GUtils.getRecountedUpdatePrice(GameData.getActionFor(teleport).getTeleportCost()), GC.game().money);
		Assert.Equal(1, PlayerController.get().getActionNumberForId(GameIds.ActionTeleport));
	}
}
