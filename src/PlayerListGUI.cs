/*
 * Horizontal grid of locked diggers offered for unlock, ordered by star count from most to fewest.
 * The list is rebuilt on awake, on each show and after a button reports an unlock with actionID
 * -10. Buttons are initialised with digger IDs, not grid positions. Any other notification returns
 * btnID through the delegate and hides the list. checkAvability reports whether diamonds cover any
 * locked digger's unlock cost.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PlayerListGUI : TORVOROHorizontalGridGuiPanelInterface {

	public UILabel 								lNoNewDiggers;
	private List<int> 							idsList 				= new List<int>();

	public static PlayerListGUI create() {
		return TORVOROGuiPanelInterface.create<PlayerListGUI>("Panels/City/DiggersUI", "DiggersUI");
	}

    public override void onAwake(TORVOROData data) {
		recreateListAfterUpdate ();
		createGrid ();
	}

    private void recreateListAfterUpdate() {
        int count                   = GameData.getAllDiggersCount();
        idsList                     = new List<int>();
		
		for(int a=0; a < count; a++) {
			DiggerData dd			= GameData.getDiggerFor(a);
			// Entries with no data are skipped, and the stored value is the data's ID rather than
			// the loop index.
			if(dd != null && !GC.digger(dd.ID).isUnlocked()) {
				idsList.Add(dd.ID);
			}
		}
        // Returns -1 for more stars, so higher star counts come first. List.Sort is not stable, so
        // diggers with equal stars may change order between rebuilds.
        idsList.Sort((x,y) => {
            DiggerData ddx              = GameData.getDiggerFor(x);
            DiggerData ddy              = GameData.getDiggerFor(y);
            if(ddx.digger_stars_number > ddy.digger_stars_number) {
                return -1;
            } else if(ddx.digger_stars_number < ddy.digger_stars_number) {
                return 1;
            }
            return 0;
        });
    }

    public override int getCountOfGrid() {
        // The grid size follows the filtered list, not the total digger count.
        return this.idsList.Count;
    }

    public override void onShowUpdate () {
		recreateListAfterUpdate ();
		refreshGrid ();
		resetPosition ();
		updateCounters ();
		checkAvabilityOfText ();
	}
    
    public static bool checkAvability() {
		for(int a=0; a < GameData.getAllDiggersCount(); a++) {
			if (GC.digger (a).isDiggerUnlocked) {
				continue;
			}
			long costForIt				= GC.diggerData(a).diggers_unlock_cost_diamonds;
			if (costForIt <= GC.game ().diamonds) {
				return true;
			}
		}
		return false;
    }
	
	public override void OnCreateButton(TORVOROButtonBaseScript newButton, int position) {
		BtnChoosePlayerScript btn		= newButton.GetComponent<BtnChoosePlayerScript>();
		btn.initAs (idsList [position], this);
	}
	
	public override void onNotifyFromButton(int btnID, int actionID) {
		// -10 signals that a digger was unlocked, so the list is rebuilt and the panel stays open
		// instead of returning a choice.
		if (actionID == -10) {
            recreateListAfterUpdate();
			updateGrid ();
			refreshGrid();
			resetPosition();
			updateCounters ();
			checkAvabilityOfText ();
			return;
		}
		delegateReturnDialog.Invoke (-1, TORVORODialogButtonType.DialogOK, btnID);
        onHide();
	}
	
	private void checkAvabilityOfText() {
		for (int a = 0; a < GameData.getAllDiggersCount (); a++) {
			// The no-new-diggers label shows only when every digger is unlocked.
			if (!GC.digger (a).isDiggerUnlocked) {
				this.lNoNewDiggers.gameObject.SetActive(false);
				return;
			}
		}
		this.lNoNewDiggers.gameObject.SetActive(true);
	}
}
