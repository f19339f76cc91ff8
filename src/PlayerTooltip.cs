/*
 * Shows a tooltip for one digger: its sprite, name, level, upgrade count and a grid of per-upgrade
 * stat entries. showPlayerTooltip creates the tooltip from its prefab, sets the max-level flag and
 * fills it; showForPlayer reads that flag, so the flag must be set first. The grid holds one slot
 * per digger upgrade and hides slots whose upgrade is not available.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PlayerTooltip : TORVOROToolTipInterface {

	public UI2DSprite diggerSprite;	
	public UILabel lLevel;
	public UILabel lAvailableUpgrades;
	public UIGrid gridPanel;
	public GameObject oneGridItem;
	
	/// <summary>
	/// Digger being shown; grid items read it when they are created and refreshed.
	/// </summary>
	private int digID = -1;
	/// <summary>
	/// When set, the upgrades line shows the digger's maximum upgrades instead of current out of
	/// available.
	/// </summary>
	private bool showAsMaxLvl = false;
	private List<GameObject> gridItemList = new List<GameObject>();

	public static PlayerTooltip showPlayerTooltip(int diggerID, bool showAsMax) {
		PlayerTooltip controll = TORVORODialog.CreateViewAsTooltip<PlayerTooltip>("Prefab/tooltipForPlayer");
		controll.showAsMaxLvl = showAsMax;
		controll.showForPlayer(diggerID);
		return controll;
	}
	
	public void showForPlayer(int diggerID) {
		digID = diggerID;
		diggerSprite.sprite2D = PlayerUILoader.loadPlayerSprite(digID);
		lTitle.text = TextsUtils.getDiggerName(diggerID);
		// Levels are stored from 0, so 1 is added for display.
		lLevel.text = TORVOROLoc.Get("global_lvl") + " " + (GC.digger(digID).getCurrentLevel()+1);
		if (showAsMaxLvl) {
			lAvailableUpgrades.text = TORVOROLoc.Get("tooltip_max_digger_upgrades")+" "+GC.digger(digID).getMaxUpgrades();
		} else {
			lAvailableUpgrades.text = TORVOROLoc.Get("tooltip_text_upgrades")+" "+GC.digger(digID).getCurrentUpgrades()+" / "+GC.digger(digID).getCurrentMaxUpgrades();
		}

		TORVOROGridGuiPanelInterface.createGridWith(gridPanel, oneGridItem, ref gridItemList, GameData.NumberOfDiggersUpdates, false, delegate(GameObject newButton, int position) {
			 if (!GameData.isDiggerUpgradeAvailableFor(position)) {
				newButton.SetActive(false);
				return;
			}
			newButton.SetActive(true);
			BtnUserItemStatsScript script = newButton.GetComponent<BtnUserItemStatsScript>();
			// The digger id is passed to each entry before initAs, so the entry reads stats for
			// the right digger.
			script.diggerID = digID;
			script.initAs(position, this);
		});

		// Existing entries are refreshed too, so a reused tooltip shows the new digger's values.
		TORVOROGridGuiPanelInterface.updateGrid(gridPanel, ref gridItemList, delegate(GameObject updateButton, int position) {
			if (!GameData.isDiggerUpgradeAvailableFor(position)) {
				updateButton.SetActive(false);
				return;
			}
			updateButton.SetActive(true);
			BtnUserItemStatsScript script = updateButton.GetComponent<BtnUserItemStatsScript>();
			script.diggerID = digID;
			script.refresh();
		});
		
		// The tooltip is shown only after all of its content is filled.
		onShow();
	}
}
