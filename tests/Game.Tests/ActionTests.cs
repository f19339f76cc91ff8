using UnityEngine;
using Xunit;

public class ActionTests
{
	private const int FUEL = (int)GameIds.ActionFuel - 200;

	[Fact]
	public void anActionBoughtInTheBaseIsPutInASlotAndUsedFromTheScreen()
	{
		MiningRun.startGame();
		GC.game().unlockActions(GameIds.ActionFuel);
		GUtils.changeValueFor(GameIds.Ico_Coins, 100000);
		long money = GC.game().money;
		GameGUI gui = UIController.getUI().getGameUI();

		gui.onClickedBaseShopEnter();
		GameShopUI shop = Object.FindObjectOfType<GameShopUI>();
		shop.openTab(1);
		BuyActionsGUI buy = Object.FindObjectOfType<BuyActionsGUI>();
		BtnBuyActionScript fuel = (BtnBuyActionScript)buy.gridPanel.getObjectByBtnId(FUEL);
		fuel.onClickedButton();
		Assert.Equal(1, PlayerController.get().getActionNumberForId(GameIds.ActionFuel));
		Assert.True(GC.game().money < money);
		shop.onClickClose();

		BtnInGameActionScript slot = gui.GetComponentInChildren<BtnInGameActionScript>();
		Assert.True(GameRun.runUntil(() => slot.btnAddAction.gameObject.activeSelf, 10));
		slot.btnAddAction.gameObject.SendMessage("OnClick");
		BackpackActionsChangeGUI picker = Object.FindObjectOfType<BackpackActionsChangeGUI>();
		picker.getObjectAt(0).GetComponent<BtnBackpackActionsChoose>().onClickedButton();
		Assert.Equal(GameIds.ActionFuel, PlayerController.get().getActiveUserActionForPos(0));
		Assert.Equal(1f, Time.timeScale);

		Assert.True(GameRun.runUntil(() => slot.tvCount.text == "1" && slot.GetComponent<UIButton>().enabled, 120));
		PlayerController.world().activeFuel = 100;
		slot.gameObject.SendMessage("OnClick");
		Assert.Equal(105, PlayerController.world().activeFuel);
		Assert.Equal(0, PlayerController.get().getActionNumberForId(GameIds.ActionFuel));
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void anActionIsBoughtOnlyWithRoomAndMoneyAndIsNotOfferedForASecondSlot()
	{
		MiningRun.startGame();
		GC.game().unlockActions(GameIds.ActionFuel);
		GC.game().unlockActions(GameIds.ActionDynamite);
		GUtils.changeValueFor(GameIds.Ico_Coins, -GC.game().money);
		GameGUI gui = UIController.getUI().getGameUI();
		gui.onClickedBaseShopEnter();
		GameShopUI shop = Object.FindObjectOfType<GameShopUI>();
		shop.openTab(1);
		BtnBuyActionScript fuel = (BtnBuyActionScript)Object.FindObjectOfType<BuyActionsGUI>().gridPanel.getObjectByBtnId(FUEL);
		fuel.onClickedButton();
		Assert.Equal(0, PlayerController.get().getActionNumberForId(GameIds.ActionFuel));

		GUtils.changeValueFor(GameIds.Ico_Coins, 100000);
		PlayerController.get().addActionNumberForId(GameIds.ActionDynamite, (short)PlayerController.get().getMaxActionsCapacity());
		fuel.onClickedButton();
		Assert.Equal(0, PlayerController.get().getActionNumberForId(GameIds.ActionFuel));
		Assert.Equal(100000, GC.game().money);
		shop.onClickClose();

		PlayerController.get().setActiveActionByIdAndPos((int)GameIds.ActionDynamite, 0);
		gui.onClickedBackpack();
		BackpackGUI backpack = Object.FindObjectOfType<BackpackGUI>();
		backpack.activeAction[1].onClickedButton();
		BackpackActionsChangeGUI picker = Object.FindObjectOfType<BackpackActionsChangeGUI>();
		Assert.Equal(1, picker.positionOfButton);
		BtnBackpackActionsChoose offered = picker.getObjectAt(0).GetComponent<BtnBackpackActionsChoose>();
		Assert.Equal(FUEL, offered.getBtnId());
		Assert.False(picker.getObjectAt(1) != null && picker.getObjectAt(1).activeSelf);
	}
}
