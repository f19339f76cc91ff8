/*
 * Drives one shop entry that sells a single action item for coins. initButton hides the entry when
 * the action has no data and otherwise fills the name, icon and price, then calls refresh. refresh
 * shows a lock in place of price and buy button while the action is locked, and otherwise shows
 * the current price with a background tint chosen from that price. The same price calculation
 * serves display and purchase, so the player pays what the entry shows.
 */
using UnityEngine;
using System;

public class BtnBuyActionScript : TORVOROButtonBaseScript {
	public UILabel lName;
	public UI2DSprite icoMineral;	
	public ValueScript icoValueCost;
	public GameObject btnBuy;
	public GameObject icoLock;
	private UISprite bckSprite;
	
	protected override void initButton() {
		ActionData actionData = GameData.getActionFor(btnID);
		if (actionData == null) {
			gameObject.SetActive(false);
			return;
		}
		// The price depends on the player's action level, so it is recomputed here and again on
		// each refresh.
		long cost = recountTotalCost();
		icoValueCost.initAs(GameIds.Ico_Coins, cost);
		
		icoMineral.sprite2D = GlobalSprites.factory().getActionItem(btnID);
		lName.text = TextsUtils.getActionName(btnID);
		
		refresh();
	}
	
	public override void refresh() {
		// The background sprite is fetched lazily because refresh can run before initButton has
		// finished.
		if (bckSprite == null) {
			bckSprite = GetComponent<UISprite>();
		}
		// A locked action returns early with only the lock shown; the price is neither computed
		// nor displayed.
		if (!GC.game().isUnlockedAction((GameIds)btnID)) {
			icoValueCost.gameObject.SetActive(false);
			btnBuy.SetActive(false);
			icoLock.SetActive(true);
			return;
		}
		icoLock.SetActive(false);
		btnBuy.SetActive(true);
		icoValueCost.gameObject.SetActive(true);
		
		long cost = recountTotalCost();
		icoValueCost.refreshAs(cost);
		UIUtils.setGradientDependingOnItem(bckSprite, cost);
	}
	
	/// <summary>
	/// Builds the price from the action's base cost, or its teleport cost for the teleport action,
	/// passes it through the recounted-price helper, then takes off a tenth of that price for each
	/// action level. Example: price 1000 at level 2 gives 1000 - 2 * 100 = 800; the tenth is
	/// truncated, so a price of 15 loses only 1 per level.
	/// </summary>
	private long recountTotalCost() {
		long cost = GameData.getActionFor(btnID).actions_cost_in_game;
		if (btnID + 200 == (int)GameIds.ActionTeleport) {
			cost = GameData.getActionFor(btnID).getTeleportCost();
		}
		cost = GUtils.getRecountedUpdatePrice(cost);
		int lvl = PlayerController.@get().getActionLevelFor((GameIds)btnID);
		//wylicz obnizke
		cost -= lvl * (long)(0.1f * cost);
		return cost;
	}
	
	public override void onClickedButton() {
		// A full action inventory ends the click with an information dialog, before any money is
		// spent.
		if (PlayerController.@get().getCurrentActionCapacity() >= PlayerController.@get().getMaxActionsCapacity()) {
			DialogUtils.showDialogYes(delegate(int dialogId, TORVORODialogButtonType dialog) {
			}, TORVOROLoc.Get("dialog_no_more_place_for_item"));
			return;
		}
		long cost = recountTotalCost();
		// tryToBuyForMoney decides whether the purchase goes ahead; when it returns false the
		// click does nothing more here.
		if (!GUtils.tryToBuyForMoney(cost)) {
			return;
		}
		FactorySound.factory().playBuyButton();
		PlayerController.@get().addActionNumberForId((GameIds)btnID, 1);
		refresh();
		notifyParentWithId(-1); //ref parent
	}
	
	public override void onShowTooltip() {
		ActionTooltip.create((GameIds)btnID).onShow();
	}
	
	public bool isActiveInBottomBar() {
		// Scans the four bottom-bar slots, skipping empty ones, and matches the slot id against
		// this button's id offset by 200.
		for (int i = 0; i < 4; ++i) {
			GameIds activeID = PlayerController.@get().getActiveUserActionForPos(i);
			if (activeID == GameIds.ActionNone) {
				continue;
			}
			if ((int)activeID == (btnID + 200)) {
				return true;
			}
		}
		return false;
	}
}
