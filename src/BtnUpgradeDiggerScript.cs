/*
 * Shows one upgrade of the digger currently chosen in the city: its name, level and progress pips,
 * plus a background and icon for its state. refresh marks the upgrade as full at maximum level, as
 * locked when the digger cannot be upgraded, and otherwise tints the background by the recounted
 * upgrade cost. Clicking only tells the parent panel, which handles the upgrade itself.
 */
using UnityEngine;
using System;

public class BtnUpgradeDiggerScript : TORVOROButtonBaseScript {
	public UILabel lName;
	public UILabel lLevel;
	public ShowPlayerLevel icoSprite;
	public GameObject btnDetails;
	public GameObject icoLocked;
	public GameObject icoFull;
	private UISprite backgroundSprite;
	public IcoOneLvlScript[] levelOne;
	
	public override void onAwake() {
		this.backgroundSprite = GetComponent<UISprite>();
	}

	protected override void initButton() {
		// positionID doubles as the upgrade's GameIds value here and in refresh.
		lName.text = TextsUtils.getUpgradeName(positionID);
		backgroundSprite.spriteName = "panelProgress";
		btnDetails.SetActive(true);
		icoFull.SetActive(false);
		icoLocked.SetActive(false);
		icoSprite.initAs((GameIds)positionID);
		refresh();
	}
	
	public override void refresh() {
		int digId = GC.cityDigger().diggerID;
		// Stored levels start at 0, so 1 is added for display.
		int lvl = GC.digger(digId).getLevelFor((GameIds)positionID)+1;
		lLevel.text = TORVOROLoc.Get("global_lvl")+" "+lvl;
		GUtils.showUserLevelsProgress(digId, (GameIds)positionID, levelOne);		
		
		// At maximum level no cost is computed and the full icon replaces the lock.
		if (GC.digger(digId).isMaxUpgradeLevelFor((GameIds)positionID)) {
			UIUtils.setGradient(backgroundSprite, true, false);
			icoFull.SetActive(true);
			icoLocked.SetActive(false);
			return;
		}
		
		long cost = GC.digger(digId).getCostForUpdate();
		cost = GUtils.getRecountedUpdatePrice(cost);
		if (!GC.digger(digId).canUserUpgrade()) {
			UIUtils.setGradient(backgroundSprite, false, false);
			icoFull.SetActive(false);
			icoLocked.SetActive(true);
		} else {
			UIUtils.setGradientDependingOnItem(backgroundSprite, cost);
			icoFull.SetActive(false);
			icoLocked.SetActive(false);
		}
	}
	
	public override void onClickedButton() {
		notifyParentWithId(-1);
	}
}
