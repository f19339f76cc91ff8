/*
 * Draws the level track for one upgrade: a grid of level items plus labels for the current and
 * next values. showLevel builds the grid with one item per reachable level. It marks levels below
 * lvlId as selected and greys out those at or above the cap set by the digger's own level. It then
 * fills the labels and hides the next value once the upgrade is maxed.
 */
using UnityEngine;
using System.Collections.Generic;

public class UpdateLevelStatsScript : MonoBehaviour
{
	/// <summary>
	/// Keeps the grid's items between calls, so createGridWith and updateGrid work on the same
	/// list.
	/// </summary>
	private List<GameObject> lvlList= new List<GameObject>();
	
	public UIGrid gridLvl;
	public IcoOneLvlScript oneItem;
	
	public ShowPlayerLevel icoSprite;
	public UILabel lCurrent;
	public UILabel lStaticNext;
	public UILabel lNext;
	
	public UpdateLevelStatsScript ()
	{
	}
	
	static OnCreateButton qd;
	
	public void showLevel(GameIds type, int lvlId, int diggerID)
	{
		/*checking max level*/
		int digLevel = GC.digger(diggerID).getCurrentLevel();
		// The cap comes from a data array indexed by digger level, with 99 as the default.
		int maxLVL=TORVORO.data().getIArrayValue("maxLevelOfUpdateDependsOnDiggerLevel", digLevel, 99);
		
		// One less than the upgrade's maximum; items at this position or beyond are hidden.
		int maxAvailableLVL=GC.digger(diggerID).getMaxLevelFor(type)-1;
		
		TORVOROGridGuiPanelInterface.createGridWith (gridLvl, oneItem.gameObject,ref lvlList, maxAvailableLVL, true, delegate(GameObject newButton, int position)
		                                  {
			IcoOneLvlScript ioLvl=newButton.GetComponent ("IcoOneLvlScript") as IcoOneLvlScript;
			ioLvl.initAs (position,null);
		});
		
		TORVOROGridGuiPanelInterface.updateGrid (gridLvl,ref lvlList, delegate(GameObject updateButton, int position)
		                              {
			IcoOneLvlScript ioLvl=updateButton.GetComponent ("IcoOneLvlScript") as IcoOneLvlScript;
			
			if(position>=maxAvailableLVL)
			{
				ioLvl.gameObject.SetActive(false);
				return;
			}
			else
			{
				ioLvl.gameObject.SetActive(true);
			}
			
			// Example: lvlId 3 selects positions 0, 1 and 2.
			ioLvl.refreshAndSelect ( position<lvlId );
			
			// Example: maxLVL 4 leaves positions 0 to 3 enabled and greys out the rest.
			if(position<maxLVL)
			{
				ioLvl.setAsDisabled(false);
			}
			else
			{
				ioLvl.setAsDisabled(true);
			}
		});
		
		if (icoSprite != null)
				icoSprite.initAs(type);
		
		lCurrent.text = TextsUtils.showUpdateDependsOn (type, lvlId, diggerID);
	
		bool isMaxLevel=GC.digger (diggerID).isMaxUpgradeLevelFor (type);
		if (isMaxLevel) 
		{
			lNext.gameObject.SetActive(false);
			lStaticNext.gameObject.SetActive(false);
		} 
		else 
		{
			lNext.gameObject.SetActive(true);
			lStaticNext.gameObject.SetActive(true);
			lNext.text = TextsUtils.showUpdateDependsOn (type, lvlId + 1, diggerID);
		}
	}
}
