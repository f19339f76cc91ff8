/*
 * Shows one owned digger with its sprite, upgrade count, level and star row, tints its aura white
 * when selected and orange otherwise, and passes its id to the parent when clicked.
 */
using UnityEngine;

public class BtnOurDiggerScript : TORVOROButtonBaseScript {

	public UILabel lUpgrades;
	public UILabel lLevel;
	public UI2DSprite diggerSprite;
	public UIGrid starsGrid;	
	public UI2DSprite backgroundAura;

	protected override void initButton () {
		PlayerDiggerSettings pds = GC.game().getDigger(btnID);
		diggerSprite.sprite2D = FactorySprite.factory().getDigger(btnID);
		lUpgrades.text = "" + pds.getCurrentUpgrades();
		// The stored level is shown plus one, so a stored level of 0 reads as level 1.
		lLevel.text = TORVOROLoc.Get("global_lvl") + " " + (pds.getCurrentLevel() + 1);
		DiggerData data = GC.diggerData(btnID);
		showStars(data.getStars());
		
	}

	public void setButtonAsSelected(bool isSelected){
		if(isSelected){
			backgroundAura.color = Color.white;
		} else {
			backgroundAura.color = DefaultValues.ORANGE;
		}
	}

	/// <summary>
	/// Activates the first number children of the grid and deactivates the rest; hideInactive is
	/// off while toggling so hidden stars are counted too.
	/// </summary>
	private void showStars(int number){
		starsGrid.hideInactive = false;
		int childs = starsGrid.GetChildList().Count;
		
		for(int i = 0; i < childs; i ++){
			if(starsGrid.GetChild(i) == null){
				break;
			}
			if(i < number ){
				starsGrid.GetChild(i).gameObject.SetActive(true);
			}else{
				starsGrid.GetChild(i).gameObject.SetActive(false);
			}
		}
		starsGrid.hideInactive = true;
		starsGrid.enabled = true;
		starsGrid.repositionNow = true;
	}

	public void onClickedDigger(){
		notifyParentWithId(btnID);
	}
}
