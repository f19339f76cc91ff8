/*
 * Draws a row of level markers, with one marker per level and those before the current level
 * selected, and a label showing the current level. The grid is first built with levelNumbers items
 * and then updated so each marker's selected state matches the current level.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelsGridScript : MonoBehaviour {
	public UIGrid gridLvl;
	public GameObject oneItem;
	public UILabel lLevel;
	
	private List<GameObject> lvlList = new List<GameObject>();
	
	/// <summary>
	/// currentLvlId counts from 0; with 3 the label reads level 4 and markers 0, 1 and 2 are
	/// selected.
	/// </summary>
	public void showLevel(int currentLvlId, int levelNumbers = 10) {
		// Without a grid nothing is drawn, including the label.
		if (gridLvl == null) {
			return;
		}
		lLevel.text = TORVOROLoc.Get("global_lvl")+" "+(currentLvlId+1);
		TORVOROGridGuiPanelInterface.createGridWith(gridLvl, oneItem, ref lvlList, levelNumbers, false, delegate(GameObject newButton, int position) {
			IcoOneLvlScript script = newButton.GetComponent<IcoOneLvlScript>();
			script.initAs(position, null);
			newButton.SetActive(true);
		});
		
		TORVOROGridGuiPanelInterface.updateGridToCount(gridLvl, ref lvlList, currentLvlId, delegate(GameObject updateButton, int position) {
			IcoOneLvlScript script = updateButton.GetComponent<IcoOneLvlScript>();
			if (position < currentLvlId) {
				script.refreshAndSelect(true);
			} else {
				script.refreshAndSelect(false);
			}
		});
	}
}
