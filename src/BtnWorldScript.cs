/*
 * Shows a world entry with its name and a diamond value of 153 times btnID, for example 459 for
 * world 3. refresh picks between the locked and unlocked objects, and both the unlock and play
 * handlers report to the parent with id -1.
 */
using UnityEngine;

public class BtnWorldScript : TORVOROButtonBaseScript 
{
	public UILabel lName;
	public UI2DSprite icoWorldSprite;

	public GameObject objToUnlock;
	public GameObject objUnlocked;

	public IcoValueScript icoValue;

	protected override void initButton () 
	{
		icoValue.initAs (GameIds.Ico_Diamonds, btnID * 153);
		
		lName.text = "World " + btnID;

		refresh ();
	}

	public override void refresh () 
	{
		bool isUnlockedThis = true;
		
		if (isUnlockedThis) {
			objToUnlock.SetActive (false);
			objUnlocked.SetActive (true);
		} else {
			objToUnlock.SetActive (true);
			objUnlocked.SetActive (false);
		}
	}

	public void onClickedUnlock () 
	{
		notifyParentWithId ( -1);
	}

	public void onClickedPlay () 
	{
		notifyParentWithId ( -1);
	}
}
