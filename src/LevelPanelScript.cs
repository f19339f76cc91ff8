/*
 * Fills a digger summary panel for a given digger: level, upgrades used out of available, name, a
 * star row and an icon. Every widget except the stars' data source is optional and skipped when
 * unassigned. The icon comes from the game's sprite factory inside the game scene and from the
 * player UI loader anywhere else. The digger id is kept so the tooltip shows the same digger.
 */
using UnityEngine;
using System;

public class LevelPanelScript : MonoBehaviour {
	private int showingDiggerID = 0;
	public UI2DSprite diggerIco;
	public UILabel lDiggerName;
	public IcoValueScript levelIco;
	public IcoValueScript updatesIco;
	public UIGrid startGrid;
	
	public void showLevel(int diggID) {
		showingDiggerID = diggID;
		PlayerDiggerSettings diggerSettings = GC.digger(diggID);
		
		int userLevel = diggerSettings.getCurrentLevel();
		if (levelIco != null) {
			// Levels are stored from 0, so 1 is added for display.
			levelIco.initAsText(GameIds.Ico_Digger, TORVOROLoc.Get("global_lvl")+" "+(userLevel+1));
		}
		if (updatesIco != null) {
			updatesIco.initAsText(GameIds.Ico_Upgrades, diggerSettings.getCurrentUpgrades()+"/"+diggerSettings.getCurrentMaxUpgrades());
		}
		if (lDiggerName != null) {
			lDiggerName.text = TextsUtils.getDiggerName(showingDiggerID);
		}
		DiggerData diggerData = GC.diggerData(diggID);
		showStars(diggerData.getStars());

		if (diggerIco == null) {
			return;
		}
		// The active scene's build index picks the sprite source, since the in-game factory is
		// used only in the game scene.
		int currentLevel = UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex;
		if (currentLevel == (int)GlobalDefinitions.GameLevels.Game) {
			diggerIco.sprite2D = FactorySprite.factory().getDigger(showingDiggerID);
		} else {
			diggerIco.sprite2D = PlayerUILoader.loadPlayerSprite(showingDiggerID);
		}
	}
	
	private void showStars(int number) {
		if (startGrid == null) {
			return;
		}
		// Inactive children are counted while toggling, so every star keeps its index even if it
		// was hidden before.
		startGrid.hideInactive = false;
		int maxCount = startGrid.GetChildList().Count;
		for (int i = 0; i < maxCount; ++i) {
			if (startGrid.GetChild(i) == null) {
				break;
			}
			// The first number stars are shown and the rest hidden: 3 stars on a five-star grid
			// shows positions 0 to 2.
			if (i < number) {
				startGrid.GetChild(i).gameObject.SetActive(true);
			} else {
				startGrid.GetChild(i).gameObject.SetActive(false);
			}
		}
		// Hiding inactive children again and repositioning closes the gaps left by the hidden
		// stars.
		startGrid.hideInactive = true;
		startGrid.enabled = true;
		startGrid.repositionNow = true;
	}
	
	public void onShowDiggerTooltip() {
		PlayerTooltip.showPlayerTooltip(showingDiggerID, false);
	}
}
