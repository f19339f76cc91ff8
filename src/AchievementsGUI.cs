/*
 * Builds the list of achievements for the current world and shows it as a grid of buttons.
 * onShowUpdate calls refreshAchievementMinerals, which rebuilds idsList, sorts it so claimable
 * entries come last, and updates the grid. The grid then reads idsList through getCountOfGrid and
 * OnCreateButton. A button press comes back through onNotifyFromButton, which claims the
 * achievement, refreshes the list and shows a reward dialog. Diamonds are credited at once, while
 * experience is added only after the follow-up random-rewards dialog finishes and the game is
 * saved.
 */
using System.Collections.Generic;
using UnityEngine;

public class AchievementsGUI : TORVOROHorizontalGridGuiPanelInterface {
	public UILabel lFullUnlocked;
	
	/// <summary>
	/// Holds mineral type values as ints, one per shown achievement, in display order. It is
	/// replaced with a new list on every refresh.
	/// </summary>
	private List<int> idsList = new List<int>();
	
	public override void onAwake(TORVOROData data) {
		createGrid();
	}
	
	private void refreshAchievementMinerals() {
		AchievementsUtils.checkAchievementsAvability();
		int achievementCount = AchievementsUtils.getAchievementCountForWorld(PlayerController.world().world);
		
		MineralType lastType = MineralType.MineralEmpty;
		idsList = new List<int>();
		// The loop runs achievementCount times, and each step searches onward from lastType. A
		// MineralDeath result adds nothing and only advances lastType by one, so the list can end
		// up shorter than achievementCount.
		for (int i = 0; i < achievementCount; i++) {
			MineralType nextMineral = AchievementsUtils.getNextNonEmptyAchievementFor(PlayerController.world().world, lastType);
			if (nextMineral == MineralType.MineralDeath) {
				byte toInc = (byte)lastType;
				++toInc;
				lastType = (MineralType)toInc;
			} else {
				lastType = nextMineral;
				idsList.Add((byte)nextMineral);
			}
		}
		
		// Claimable achievements are given a higher sort rank, so they are ordered after the rest.
		// Two claimable ones, or two others, compare equal.
		idsList.Sort(delegate(int x, int y) {
			if (canClaim((MineralType)(byte)x) && !canClaim((MineralType)(byte)y))
				return 1;
			else if (canClaim((MineralType)(byte)y) && !canClaim((MineralType)(byte)x))
				return -1;
			return 0;
		});
		
		updateGrid();
	}
	
	public override int getCountOfGrid() {
		return idsList.Count;
	}
	
	public override void onShowUpdate() {
		refreshAchievementMinerals();
		
		int achievementCount = AchievementsUtils.getAchievementCountForWorld(PlayerController.world().world);
		// A count of zero or less means there is nothing left to show, so the fully-unlocked label
		// is shown instead.
		if (achievementCount <= 0)
			lFullUnlocked.gameObject.SetActive(true);
		else
			lFullUnlocked.gameObject.SetActive(false);
		
		refreshGrid();
		updateCounters();
	}
	
	/// <summary>
	/// Returns true only for an achievement that is unlocked and not yet claimed.
	/// </summary>
	private bool canClaim(MineralType minType) {
		bool unlocked = AchievementsUtils.isAchievementUnlocked(PlayerController.world().world, minType);
		if (!unlocked) {
			return false;
		}
		bool claimed = AchievementsUtils.isAchievementClaimed(PlayerController.world().world, minType);
		if (unlocked && !claimed) {
			return true;
		}
		return false;
	}
	
	public override void OnCreateButton(TORVOROButtonBaseScript newButton, int position) {
		// The grid may hold more buttons than entries, so the surplus buttons are hidden rather
		// than initialised.
		if (position >= idsList.Count) {
			newButton.gameObject.SetActive(false);
			return;
		} else {
			newButton.gameObject.SetActive(true);
		}
		
		// The grid's button prefab must be a BtnAchievementsScript, otherwise this cast throws.
		BtnAchievementsScript btnAchiev = (BtnAchievementsScript)newButton;
		btnAchiev.initAs(idsList[position], this);
	}
	
	public override void onNotifyFromButton(int btnID, int actionID) {
		// btnID is the mineral value that initAs received from idsList. Claiming before
		// onShowUpdate makes the rebuilt list treat this entry as claimed.
		AchievementsUtils.claimAchievement(PlayerController.world().world, (MineralType)(byte)btnID);
		onShowUpdate();

		long expToAdd = GameData.getAchievementExpFor(PlayerController.world().world, btnID);
		long diamonds = GameData.getAchievementRewardFor(PlayerController.world().world, btnID);
		
		GUtils.changeValueFor(GameIds.Ico_Diamonds, diamonds);

		System.Collections.ArrayList newItems = new System.Collections.ArrayList();
		newItems.Add(GlobalRewardItems.create(expToAdd, GlobalSprites.factory().getExp()));
		newItems.Add(GlobalRewardItems.create(diamonds, GlobalSprites.factory().getDiamond()));
		
		GlobalRewardAchieveGUI dia =  GlobalRewardAchieveGUI.create().onShowWithItems(newItems);
		// Runs when the reward dialog closes. It refreshes the list again, shows three random
		// rewards, and only then saves and adds the experience.
		dia.setDelegate(delegate {
			onShowUpdate();
			DailyRewardGUI.show3RandomRewards(true, delegate {
				GC.get().saveGame();
				GUtils.changeValueFor(GameIds.Ico_Exp, expToAdd);
			});
		});
	}
}
