/*
 * Grid of unlocked diggers that works in two modes. In normal mode it highlights the digger that
 * is in the world, and a click hides the list, opens the player card for that digger, and reopens
 * the list when the card closes. Return mode is entered with setAsWithReturn: a click passes the
 * digger's diggerID through delegateReturnDialog and then leaves that mode. checkAvabilityOfText
 * sets the unlocked count label and the empty-list label.
 */
using UnityEngine;

public class OurDiggerListUI : TORVOROGridGuiPanelInterface {

	private bool										asDialogWithReturn;

	public UILabel 										lNoDiggersAvailable;
	public UILabel 										lNumberOfDiggers;

	/// <summary>
	/// -1 means no button is highlighted, because no grid position equals it.
	/// </summary>
	private int 										selectedDiggerID		= -1;
	
	public static OurDiggerListUI create() {
		return TORVOROGuiPanelInterface.create<OurDiggerListUI>("Panels/City/OurDiggerListUI", "OurDiggerListUI");
	}
	
	public override void onShowUpdate() {
		this.createGridWith(GameData.getAllDiggersCount(), false);
		// In return mode this resets the selection to -1, so setAsWithReturn must run after the
		// panel is shown for its selection to stay.
		if(!asDialogWithReturn && PlayerController.world() != null) {
			selectedDiggerID	= PlayerController.world().diggerSettingsId;
		} else {
			selectedDiggerID 	= -1;
		}
		this.updateGrid();
		checkAvabilityOfText();
	}
	
	protected override void OnCreateButton(GameObject newButton, int position) {
		BtnOurDiggerScript btn 			= newButton.GetComponent<BtnOurDiggerScript>();
		// Locked diggers get no init and stay inactive, so only unlocked ones can notify.
		if(GC.digger(position).isUnlocked()) {
			btn.initAs(position, this);
			btn.gameObject.SetActive(true);
		} else {
			btn.gameObject.SetActive(false);
		}
	}
	
	protected override void OnUpdateButton(GameObject updateButton, int position) {
		BtnOurDiggerScript btn 			= updateButton.GetComponent<BtnOurDiggerScript>();
		if(GC.digger(position).isUnlocked()) {
			btn.initAs(position, this);
			btn.gameObject.SetActive(true);
			if (position == selectedDiggerID) {
				btn.setButtonAsSelected(true);
			} else {
				btn.setButtonAsSelected(false);
			}
		} else {
			btn.gameObject.SetActive(false);
		}

	}
	
	public override void onNotifyFromButton(int btnID, int actionID) {
		// Cleared before the onHide calls below so that those hides keep the registered delegates.
		removeDelegatesOnHide 				= false;
		if(asDialogWithReturn) {	
			// Returns the digger's diggerID, not the grid position btnID.
			delegateReturnDialog.Invoke(-1, TORVORODialogButtonType.DialogOK, GC.digger(btnID).diggerID);
			onHide();
			asDialogWithReturn				= false;
		} else {
			onHide ();
			PlayerCardGUI card				= CitySC.get().getPlayerCard();
			card.setShowDiggerWithID(GC.digger(btnID).diggerID);
			card.setShowOnlyActiveDigger(false);
			// When the card closes, its delegate reshows this list, which rebuilds the grid.
			CitySC.get().openPlayerCard().setDelegate((dialogId, dialog) => {
				onShow();
			});
			
		}
	}
	
	public void setAsWithReturn(int alreadySelectedDigger) {
		asDialogWithReturn									= true;
		selectedDiggerID									= alreadySelectedDigger;
		updateGrid();
	}
	
	private void checkAvabilityOfText() {
		int unlockedCount			= 0;
		for (int a = 0; a < GameData.getAllDiggersCount(); a++) {
			// Counts diggers whose isDiggerUnlocked field is set. With 3 of 10 unlocked, for
			// example, the label ends in "3/10".
			if (GC.digger (a).isDiggerUnlocked) {
				this.lNoDiggersAvailable.gameObject.SetActive (false);
				unlockedCount++;
			}
		}
		if (unlockedCount < 1) {
			this.lNoDiggersAvailable.gameObject.SetActive (true);
		}
		lNumberOfDiggers.text 						= TORVOROLoc.Get ("ourdiggerui_diggers") + " " +
			unlockedCount + "/" +
				GameData.getAllDiggersCount ();
	}
}
