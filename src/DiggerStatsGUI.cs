/*
 * Shows the city digger's stat upgrade grid together with its level-up cost panel. On show, the
 * grid is built with NumberOfDiggersUpdates slots and any slot that GameData reports unavailable
 * is hidden. Costs and the level-up button appear only when the digger is not at max level and
 * canShowUpdateDiggerButton allows it. A level-up charges money and diamonds taken from data
 * tables at the current level, upgrades the digger, saves, redraws the panel and opens
 * DialogShowUpdatesDataGUI.
 */
using UnityEngine;
using System;

public class DiggerStatsGUI : TORVOROGridGuiPanelInterface {

	public LevelPanelScript 					levelPanel;
	public ValueScript							updateCostDiamonds;
	public ValueScript 							updateCostPills;
	public DiggerButton 						btnUpdate;
	
	public override void onShowUpdate() {
		this.createGridWith (GameData.NumberOfDiggersUpdates, false);
		this.updateGrid ();
		updateCounters ();
		refreshDiggerCostAndLevels ();
	}

	private void refreshDiggerCostAndLevels() {
		int diggerID						= GC.cityDigger().diggerID;
		int diggerLevel						= GC.cityDigger().getCurrentLevel();
		if(GC.cityDigger().isMaxDiggerLevel()) {
			updateCostPills.hide();
			updateCostDiamonds.hide();
			btnUpdate.gameObject.SetActive(false);
		} else if(GC.cityDigger().canShowUpdateDiggerButton()){
			updateCostPills.show();
			updateCostDiamonds.show();
			btnUpdate.gameObject.SetActive(true);
			// Both costs are indexed by the current level, and updateCostPills displays the coin
			// cost.
			long diamondsCost			= TORVORO.data().getIArrayValue("diggerUpdateDiamondCost", diggerLevel, 0);
			long moneyCost				= TORVORO.data().getIArrayValue("diggerUpdateMoneyCost", diggerLevel, 0);
			updateCostPills.initAs(GameIds.Ico_Coins, moneyCost);
			updateCostDiamonds.initAs(GameIds.Ico_Diamonds, diamondsCost);
		} else {
			updateCostPills.hide();
			updateCostDiamonds.hide();
			btnUpdate.gameObject.SetActive(false);
		}
		levelPanel.showLevel (diggerID);
		updateCounters();
	}
	
	protected override void OnCreateButton(GameObject newButton, int position) {
		// The same availability test runs in both create and update, so a slot hidden at creation
		// stays hidden on refresh.
		if (!GameData.isDiggerUpgradeAvailableFor (position)) {
			newButton.SetActive (false);
			return;
		}
		newButton.SetActive (true);
		BtnUserItemStatsScript stats = newButton.GetComponent<BtnUserItemStatsScript>();
		stats.diggerID				= GC.cityDigger().diggerID;
		stats.initAs (position, null);
	}
	
	protected override void OnUpdateButton(GameObject updateButton, int position) {
		if (!GameData.isDiggerUpgradeAvailableFor (position)) {
			updateButton.SetActive (false);
			return;
		}
		updateButton.SetActive (true);
		BtnUserItemStatsScript stats = updateButton.GetComponent<BtnUserItemStatsScript>();
		stats.diggerID				= GC.cityDigger().diggerID;
		stats.refresh ();
	}
	
	public void onClickedUpdatePlayer() {
		//On upgrade digger level
		int currentLevel				= GC.cityDigger().getCurrentLevel();
		// Costs are read at the level before the upgrade, matching what the panel displayed.
		long diamondsCost				= TORVORO.data().getIArrayValue("diggerUpdateDiamondCost", currentLevel, 0);
		long moneyCost					= TORVORO.data().getIArrayValue("diggerUpdateMoneyCost", currentLevel, 0);
		// Nothing changes unless tryToBuyForMoneyAndDiamonds returns true.
		if (GUtils.tryToBuyForMoneyAndDiamonds (moneyCost, diamondsCost)) {
			GC.cityDigger().upgradeDiggerLevel();
			GC.get().saveConfig();
			// The panel is redrawn after the level change so that the costs and grid reflect the
			// new level.
			onShowUpdate();
			DialogShowUpdatesDataGUI.create().showFor(GC.cityDigger().diggerID);
			FactorySound.factory().playUpgradeDiggerOnNewTier();
		}
	}
}
