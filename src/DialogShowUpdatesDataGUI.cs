/*
 * Fills a three-row dialog that compares a digger's values now with the values after its level-up,
 * then shows the dialog. The rows are: level against level + 1, current upgrades against max
 * upgrades, and the max-perk table entry for the previous level against the entry for the current
 * level. showFor needs updatesObjects to hold at least three rows.
 */
using UnityEngine;

public class DialogShowUpdatesDataGUI : TORVOROGuiPanelInterface {

	public UI2DSprite           icoDigger;
	public UILabel 				lName;
	public OneUpdateDataScript[] updatesObjects;
	
	public static DialogShowUpdatesDataGUI create() {
		return TORVOROGuiPanelInterface.create<DialogShowUpdatesDataGUI>("Panels/DialogShowUpdatesDataGUI", "DialogShowUpdatesDataGUI");
	}
	
	public void showFor(int diggerID) {
		TORVOROBaseAbstract.d("DIGGER ID: " + diggerID);
		lName.text 				= TextsUtils.getDiggerName(diggerID);

		PlayerDiggerSettings digger 				= GC.digger(diggerID);
		icoDigger.sprite2D						= FactorySprite.factory().getDigger(diggerID);

		string minLvl								= TORVOROLoc.Get("global_lvl") + " " + digger.getCurrentLevel();
		string maxLvl								= TORVOROLoc.Get("global_lvl") + " " + (digger.getCurrentLevel() + 1);
		updatesObjects[0].initAs(TORVOROLoc.Get("dialogshowupdatesdataui_text_obj0"),
		                         minLvl,
		                         maxLvl);

		minLvl										= "" + digger.getCurrentUpgrades();
		maxLvl										= "" + digger.getCurrentMaxUpgrades();
		updatesObjects[1].initAs(TORVOROLoc.Get("dialogshowupdatesdataui_text_obj1"),
		                         minLvl,
		                         maxLvl);

		// Both values read the same table, one at the current level and one at the level below,
		// and each adds 1. At level 3, for example, the row shows entry 2 + 1 against entry 3 + 1.
		int nextMaxPerk                             = TORVORO.data().getIArrayValue("maxLevelOfUpdateDependsOnDiggerLevel", digger.getCurrentLevel()    ,99) + 1;
		int minimalMaxPerk                          = TORVORO.data().getIArrayValue("maxLevelOfUpdateDependsOnDiggerLevel", digger.getCurrentLevel() - 1,99) + 1;
		minLvl										= "" + minimalMaxPerk;
		maxLvl										= "" + nextMaxPerk;
		updatesObjects[2].initAs(TORVOROLoc.Get("dialogshowupdatesdataui_text_obj2"),
		                         minLvl,
		                         maxLvl);

		// The panel is destroyed when it is hidden, but its delegates are kept. Both flags are set
		// before onShow.
		this.destroyOnHide = true;
		this.removeDelegatesOnHide = false;
		onShow ();
	}
}
