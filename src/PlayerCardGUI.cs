/*
 * Shows one digger at a time from the list of unlocked diggers, with prev and next buttons, and
 * refreshes two tabs on every change. setShowDiggerWithID sets the city digger and resets the
 * position. onShowUpdate then rebuilds the unlocked list, finds the city digger in it, loads the
 * model and updates the buttons and tabs. Next and prev change the position, set the city digger
 * and rebuild without searching again. checkAvability reports whether current money covers any
 * digger upgrade.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PlayerCardGUI : TORVOROGuiPanelInterface {

    public ClicablePlayerScript 					activePlayerModel;
    public GameObject 								btnNext;
    public GameObject 								btnPrev;
    /// <summary>
    /// Indexes of unlocked diggers in ascending order; activePosition indexes into this list.
    /// </summary>
    private List<int> 								unlockedDiggersList;
    private int 									activePosition				= 0;
    private bool 									allowShowOnlyActive			= false;
	
	public static PlayerCardGUI create() {
		return TORVOROGuiPanelInterface.create<PlayerCardGUI>("Panels/PlayerCardUI", "PlayerCardGUI");
	}
	
	public void setShowDiggerWithID(int diggerID) {
		this.activePosition					= 0;
		GC.setCityDigger(diggerID);
	}
	
	public void setShowOnlyActiveDigger(bool showOnlyActive) {
		this.allowShowOnlyActive			= showOnlyActive;
	}
	
	public static bool checkAvability() {
		for(int a=0; a < GameData.NumberOfDiggersUpdates; a++) {
			if(!GC.digger(a).isUnlocked()) {continue;}
			// Diggers that are locked, at max upgrade level, or not allowed to upgrade are
			// skipped.
			if(GC.digger(a).isMaxUpgradeLevelFor( (GameIds)a ) || (GC.digger(a).canUserUpgrade() == false)) {continue;}
			long costForIt					= GC.digger(a).getCostForUpdate();
			// The raw cost is recounted through GUtils before it is compared with money.
			costForIt						= GUtils.getRecountedUpdatePrice(costForIt);
			if(GC.game().money >= costForIt) {
				return true;
			}
		}
		return false;
	}

	public override void onShowUpdate() {
		base.onShowUpdate ();
		updateActivePlayer(GC.cityDigger().diggerID);
        BuyUpgradeGUI upgradeGUI    = (BuyUpgradeGUI)getTab(1);
        if(upgradeGUI != null) {
            upgradeGUI.updateGrid();            
        }
	}

    private void updateActivePlayer(int shouldBeSelectedID) {
        try {
            unlockedDiggersList                 = new List<int>();
            for(int a=0; a < GameData.getAllDiggersCount(); a++) {
			    if(GC.digger(a).isDiggerUnlocked) {
                    unlockedDiggersList.Add(a);
                }
                // Passing -1 keeps the current activePosition, which next and prev have already
                // set. With unlocked [0, 2, 5] and a selected id of 5, the position becomes 2.
                if(shouldBeSelectedID != -1) {
                    if(shouldBeSelectedID == a) {
                        activePosition      =  unlockedDiggersList.Count-1;
                    }
                }
            }
            // An out-of-range position falls back to the first unlocked digger.
            if(activePosition >= unlockedDiggersList.Count  || activePosition < 0) {
                activePosition              =  0;
            }
            // With nothing unlocked no model is loaded, but the buttons and tabs are still
            // updated.
            if(unlockedDiggersList.Count > 0) {
                activePlayerModel.loadPlayer(unlockedDiggersList[activePosition]);
            }
            updateNextPrevButtons();
        } catch (Exception e) {
			TORVOROBaseAbstract.exc (e, "Error in updateActivePlayer");
		}

        // These calls sit outside the try, so the tabs refresh even after a logged error.
        getTab(0).onShowUpdate();
        getTab(1).onShowUpdate();
    }
    
    private void updateNextPrevButtons() {
        // In only-active mode the digger cannot be switched, so both arrows are hidden.
        if(allowShowOnlyActive) {
            btnPrev.SetActive(false);
            btnNext.SetActive(false);
            return;
        }
        
        if(activePosition <= 0) {
             btnPrev.SetActive(false);
        } else {
             btnPrev.SetActive(true);
        }
        if(activePosition >= unlockedDiggersList.Count-1) {
            btnNext.SetActive(false);
        } else {
            btnNext.SetActive(true);  
        }
    }
    
    public void onClickedNextPlayer() {
        activePosition ++;
        if(activePosition >= unlockedDiggersList.Count) {
            // Past the end the position is held at Count and only the arrows refresh; the shown
            // digger does not change.
            activePosition              =   unlockedDiggersList.Count;
            updateNextPrevButtons();
            return;
        }
		GC.setCityDigger(unlockedDiggersList[activePosition]);
		updateActivePlayer(-1);
    }

    public void onClickedPrevPlayer() {
        activePosition --;
        if(activePosition < 0) {
            activePosition              =   0;
            updateNextPrevButtons();
            return;
        }
		GC.setCityDigger (unlockedDiggersList [activePosition]);
		updateActivePlayer(-1);
    }
}
