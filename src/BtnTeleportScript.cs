/*
 * Shows one base building slot from the current save, indexed by btnID. Unbuilt slots are locked
 * and unclickable. Built slots show a base or teleport name and sprite, taken from the TeleportGUI
 * parent, plus their coordinates. refresh simply reruns initButton.
 */
using UnityEngine;

public class BtnTeleportScript : TORVOROButtonBaseScript 
{
	public GameObject lockedObj;
	public GameObject unlockedObj;

	public UI2DSprite icoSprite;
	public UILabel lName;
	public UILabel lPosition;

	protected override void initButton () 
	{
		// btnID must be a valid index into baseBuildings.
		BuildData bData=PlayerController.world().baseBuildings[btnID];
		
		if(bData.isBuild)
		{
			lockedObj.SetActive(false);
			unlockedObj.SetActive(true);
			
			GetComponent<UIButton>().enabled=true;
			
			if(!bData.isTeleport)
			{
				lName.text=TORVOROLoc.Get ("navigationui_user_base")+" "+btnID;
				icoSprite.sprite2D=((TeleportGUI) parentUI).baseSprite;
			}
			else
			{
				lName.text=TORVOROLoc.Get ("navigationui_teleport_title")+" "+btnID;
				icoSprite.sprite2D=((TeleportGUI) parentUI).teleportSprite;
			}
			
			// Y is shown negated, so a stored -40 reads as 40.
			lPosition.text = "X: " + bData.baseTeleportX + "\nY: " + bData.baseTeleportY*-1;
		}
		else
		{
			GetComponent<UIButton>().enabled=false;
			lockedObj.SetActive(true);
			unlockedObj.SetActive(false);
		}
	}

	public override void refresh () 
	{
		initButton();
	}

	public override void onClickedButton () 
	{
		notifyParentWithId(-1);
	}
}
