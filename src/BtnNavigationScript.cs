/*
 * Drives one navigation-station button, with btnID indexing the config arrays for cost currency,
 * cost and required user level. initButton sets the icon, the cost widget and a localized title,
 * then calls refresh. refresh picks one of three looks: locked, "working" when the world compass
 * type matches this button, or enabled with a gradient based on the price. onClickedNavItem checks
 * the same lock conditions, charges the cost in its currency, plays a sound and notifies the
 * parent with 10. onClickedStopNavWorking asks for confirmation before setting the compass back to
 * none.
 */
using System;
using UnityEngine;

public class BtnNavigationScript : TORVOROButtonBaseScript {
	public UI2DSprite icoSprite;
	public UILabel lName;
	public GameObject objLock;
	public GameObject objNormal;
	public GameObject objWorking;
	public IcoValueScript objValue;
	private UISprite background;
	private DiggerButton btnClicable;

	/// <summary>
	/// Both components are cached here because refresh and the click handlers call btnClicable on
	/// every use.
	/// </summary>
	public override void onAwake() {
		if (background == null) {
			this.background = GetComponent<UISprite>();
		}
		if (btnClicable == null) {
			btnClicable = GetComponent<DiggerButton>();
		}
	}

	protected override void initButton() {
		icoSprite.sprite2D = GlobalSprites.factory().getNavigation(btnID);
		GameIds costID = (GameIds)TORVORO.data().getIArrayValue("navigationIDofCostType", btnID, 0);
		objValue.initAs(costID, TORVORO.data().getIArrayValue("navigationCost", btnID, 0));


		// Ids outside 0 to 5 leave the label text as it was.
		switch (btnID) {
		case 0:
			lName.text = TORVOROLoc.Get("navigationui_title_base_to_build");
			break;
		case 1:
			lName.text = TORVOROLoc.Get("navigationui_title_build_base");
			break;
		case 2:
			lName.text = TORVOROLoc.Get("navigationui_title_teleport");
			break;
		case 3:
			lName.text = TORVOROLoc.Get("navigationui_title_treasure");
			break;
		case 4:
			lName.text = TORVOROLoc.Get("navigationui_title_gems");
			break;
		case 5:
			lName.text = TORVOROLoc.Get("navigationui_title_puzzle_item");
			break;
		default:
			break;
		}
		refresh();
	}

	public override void refresh() {
		if (btnID == 5) {//Disabled navigation station
			UIUtils.setGradient(background, true, false);
			objLock.SetActive(true);
			objNormal.SetActive(false);
			objWorking.SetActive(false);
			btnClicable.disableBtn();
			return;
		}

		// Example: a required level of 4 with user level 3 locks the button and returns before the
		// compass check.
		if (TORVORO.data().getIArrayValue("navigationRequiredLevel", btnID, 0) > GC.game().getUserLevel()) {
			UIUtils.setGradient(background, true, false);
			objLock.SetActive(true);
			objNormal.SetActive(false);
			objWorking.SetActive(false);
			btnClicable.disableBtn();
			return;
		} else {
			objLock.SetActive(false);
		}

		// The compass type as a byte is compared with btnID + 1, so button 2 shows as working when
		// compasType is 3.
		if ((byte)PlayerController.world().compasType == btnID + 1) {
			UIUtils.setGradient(background, true, false);
			objNormal.SetActive(false);
			objWorking.SetActive(true);
			btnClicable.disableBtn();
		} else {
			btnClicable.enableBtn();
			objWorking.SetActive(false);
			objNormal.SetActive(true);
			GameIds costID = (GameIds)TORVORO.data().getIArrayValue("navigationIDofCostType", btnID, 0);
			long cost = TORVORO.data().getIArrayValue("navigationCost", btnID, 0);
			// Diamonds and wood have their own gradient rules, and any other cost type is treated
			// as an item cost.
			if (costID == GameIds.Ico_Diamonds) {
				UIUtils.setGradientDependingOnDiamonds(background, cost);
			} else if (costID == GameIds.Ico_Wood) {
				UIUtils.setGradientDependingOnWoods(background, cost);
			} else {
				UIUtils.setGradientDependingOnItem(background, cost);
			}
		}
	}

	public void onClickedNavItem() {
		if (btnID == 5) {//Player can't build navigation stations right now
			return;
		}
		// The level is checked again on click; a click below the required level disables the
		// button and charges nothing.
		if (TORVORO.data().getIArrayValue("navigationRequiredLevel", btnID, 0) > GC.game().getUserLevel()) {
			btnClicable.disableBtn();
			return;
		}
		GameIds costID = (GameIds)TORVORO.data().getIArrayValue("navigationIDofCostType", btnID, 0);
		long cost = TORVORO.data().getIArrayValue("navigationCost", btnID, 0);
		// If a tryToBuy call returns false the method stops, with no sound, refresh or parent
		// notification.
		if (costID == GameIds.Ico_Diamonds) {
			if (!GUtils.tryToBuyForDiamonds(cost)) {
				return;
			}
		} else if (costID == GameIds.Ico_Wood) {
			if (!GUtils.tryToBuyForWoods(cost)) {
				return;
			}
		} else {
			if (!GUtils.tryToBuyForMoney(cost)) {
				return;
			}
		}
		FactorySound.factory().playTurnOnNavigation();
		refresh();
		// Only a successful purchase sends 10 to the parent.
		notifyParentWithId(10);
	}

	public void onClickedStopNavWorking() {
		DialogUtils.showDialogYesNo(TORVOROLoc.Get("navigationui_dialog_title"), TORVOROLoc.Get("global_warning"),
			delegate(int dialogId, TORVORODialogButtonType dialog) {
				// refresh runs whichever dialog button is pressed, but the compass is cleared only
				// on OK.
				if (dialog == TORVORODialogButtonType.DialogOK) {
					PlayerController.world().compasType = CompasType.compasNone;
				}
				refresh();
			}
		);
	}
}
