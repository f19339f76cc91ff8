/*
 * Shows one achievement entry tied to the mineral or treasure id held in btnID: its icon, title,
 * experience and diamond rewards, and whether it can be claimed. initButton zeroes both reward
 * icons, fills the view through updateView, then calls refresh. refresh enables the claim button
 * and sets the background gradient from the unlocked and claimed state in the current world. A
 * click on an unclaimed entry plays the claim sound, passes id -1 to the parent and refreshes
 * again.
 */
using UnityEngine;

public class BtnAchievementsScript : TORVOROButtonBaseScript 
{
	public UILabel lTitle;
	public UI2DSprite icoSprite;

	public IcoValueScript reward;
	public IcoValueScript rewardPills;
	
	public DiggerButton btnClaim;
	
	UISprite background;
	
	public override void onAwake ()
	{
		// background comes from the same GameObject in onAwake, so refresh depends on onAwake
		// having run first.
		background = GetComponent<UISprite>();
	}

	void updateView()
	{
		lTitle.text = TORVOROLoc.Get ("userui_find_a_mineral");
		
		if (FactoryWorldEarthSprite.factory() != null) 
		{
			// Ids at or above Mineral_Treasure_0 index the treasure sprites from zero, so
			// Mineral_Treasure_0 + 2 loads treasure 2.
			if(btnID>=(int)MineralType.Mineral_Treasure_0)
			{
				icoSprite.sprite2D=FactoryWorldEarthSprite.factory().getTreasure(btnID-(int)MineralType.Mineral_Treasure_0);
			}
			else
			{
				icoSprite.sprite2D=FactoryWorldEarthSprite.factory().getMineral(btnID);
			}
		}
		
		// The cast through byte keeps only the low eight bits of btnID before it becomes a
		// MineralType.
		bool canClameThis=AchievementsUtils.isAchievementUnlocked(PlayerController.world().world, (MineralType)((byte)btnID));
		if(!canClameThis)
		{
			// Achievements not yet unlocked show their icon tinted black.
			icoSprite.color=Color.black;
		}
		else
		{
			icoSprite.color=Color.white;
		}
		
		long value=GameData.getAchievementExpFor(PlayerController.world().world, btnID);
		reward.refreshAs (value);
		
		value=GameData.getAchievementRewardFor(PlayerController.world().world, btnID);
		rewardPills.refreshAs (value);
	}

	protected override void initButton () 
	{
		reward.initAs (GameIds.Ico_Exp, 0);
		rewardPills.initAs (GameIds.Ico_Diamonds, 0);

		updateView();

		refresh ();
	}

	public override void refresh () 
	{
		// Claimed entries return here, so the button state and gradient keep whatever was last
		// set.
		if (AchievementsUtils.isAchievementClaimed (PlayerController.world ().world, (MineralType)((byte)btnID))) {
			return;
		}

		if (AchievementsUtils.isAchievementUnlocked (PlayerController.world ().world, (MineralType)((byte)btnID))) {
			btnClaim.enableBtn ();
			UIUtils.setGradient (background, false, true);
		} else {
			UIUtils.setGradient (background, true,true);
			btnClaim.disableBtn ();
		}
	}

	public override void onClickedButton () 
	{
		if (AchievementsUtils.isAchievementClaimed(PlayerController.world ().world, (MineralType)((byte)btnID))) {
			return;
		}
		FactorySound.factory().playClaimRewards();
		notifyParentWithId ( -1);
		refresh ();
	}
}
