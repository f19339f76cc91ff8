/*
 * Represents one world part, numbered by btnID, in a selection list: its name, depth, lock state,
 * and markers for finished or currently played. A part is open when the user level reaches its
 * minimum and the previous part is passed; parts with ID 0 or lower need no previous pass. refresh
 * sets the lock, gradient and markers from game progress and the current save. setAsSelected tints
 * the background and refreshes on deselection. Clicks reach the parent only while the UIButton is
 * enabled.
 */
using UnityEngine;

public class BtnPartWorldScript : TORVOROButtonBaseScript 
{
	private UISprite backgroundSprite;
	
	private UIButton buttonClicable;
	
	public UILabel lName;
	public UILabel lDeep;
	public UILabel lHardness;

	public GameObject objAlreadyDone;
	public GameObject objLocked;
	public UI2DSprite objAlreadyPlaying;

	protected override void initButton () 
	{
		WorldData worldData = GUtils.getWorldDataFor(btnID);
		
		if (worldData == null) {
			return;
		}
		
		// The components are cached on the first init with valid world data; setAsSelected,
		// refresh and onClickedButton use them, so that init must come first.
		if (backgroundSprite == null) {
			backgroundSprite = GetComponent<UISprite>();
		}
		
		if (buttonClicable == null) {
			buttonClicable = GetComponent<UIButton>();
		}
		
		lName.text = "Ice World "+worldData.ID;
		lDeep.text = "" + worldData.deepData;
		

		refresh ();
	}

	public void setAsSelected (bool isSelected) 
	{
		if (isSelected) {
			backgroundSprite.color = Color.yellow;
		}
		else {
			// Deselecting restores a grey tint and then refreshes, which may apply a gradient
			// again.
			backgroundSprite.color = new Color (0.65f, 0.65f, 0.65f);
			refresh ();
		}
	}

	public override void refresh () 
	{
		WorldData worldData = GUtils.getWorldDataFor(btnID);
		if (worldData == null) {
			return;
		}
		
		// Not visible always
		objAlreadyPlaying.gameObject.SetActive (false);

		// For ID 0 this asks about level -1; the check below overrides the answer.
		bool prevLvlPassed = GC.game().isLevelPassed(worldData.ID - 1);
		
		if (worldData.ID <= 0) {
			prevLvlPassed = true;
		}
		
		// Example: userMinLevel 3, user level 3 and the previous part passed unlock this part.
		if (worldData.userMinLevel <= GC.game().getUserLevel() && prevLvlPassed == true) {
			objLocked.SetActive(false);
			buttonClicable.enabled = true;

			lHardness.text = string.Empty;
			
			if (GC.game().isLevelPassed(worldData.ID)) {
				objAlreadyDone.SetActive(true);
				UIUtils.setGradient(backgroundSprite, false, true);
			} else {
				objAlreadyDone.SetActive(false);
				UIUtils.setGradient(backgroundSprite, true, true);
			}

			SaveWorld world = PlayerController.world();
			if (world != null) {
				// The part being played hides the done marker and shows the saved digger's sprite
				// instead.
				if (world.worldPart == worldData.ID) {
					objAlreadyPlaying.gameObject.SetActive(true);
					objAlreadyPlaying.sprite2D =PlayerUILoader.loadPlayerSprite(world.diggerSettingsId);
					objAlreadyDone.SetActive(false);
				}
				else {
					objAlreadyPlaying.gameObject.SetActive(false);
				}
			}
		}
		else {
			// The shown minimum is userMinLevel + 1, so a stored 3 reads as 4.
			lHardness.text = "MIN LVL\n" + (worldData.userMinLevel + 1);
			objAlreadyDone.SetActive(false);
			objLocked.SetActive(true);
			
			buttonClicable.enabled = false;

			UIUtils.setGradient(backgroundSprite, false, false);
		}
	}

	public override void onClickedButton () 
	{
		if (!buttonClicable.enabled) {
			return;
		}
		FactorySound.factory().playChangeTab();
		
		notifyParentWithId(-1);
	}
}
