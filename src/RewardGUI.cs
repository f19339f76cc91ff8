/*
 * Grid of REWARD_NUMBER reward slots with a countdown to the next reward. When every slot is
 * claimed, the reward state is cleared and restarted, both on show and on hide. A claim applies
 * the reward value, marks the slot claimed and saves. It then shows a congratulation with stars
 * and a toast, and refreshes the grid after the toast. checkAvability updates the states and
 * reports whether any slot is available.
 */
using UnityEngine;
using System;

public class RewardGUI : TORVOROGridGuiPanelInterface, IButtonToParentNotifier {
	
	/// <summary>
	/// Every loop here uses this count of 18 slots, while clearing uses
	/// GameData.rewardsArray.Count.
	/// </summary>
	public static int								REWARD_NUMBER				= 18;
	public RewardTimerScript 						rewardTimeScript;
	public UILabel 									staticTimeToRewardLabel;
	public GameObject 								objTimer;
	public GameObject 								objClaimedAll;

	public static RewardGUI create() {
		return TORVOROGuiPanelInterface.create<RewardGUI>("Panels/RewardsUI", "RewardGUI");
	}
	
	public static bool checkAvability() {
		GC.game ().updateAllRewardStates ();
		for (int a = 0; a < REWARD_NUMBER; a++) {
			RewardTypes rewardState = GC.game().getRewardsState(a);
			if(rewardState == RewardTypes.RewardAvailable) {
				return true;
			}
		}
		return false;
	}
	
	public override void onShowUpdate() {
		// Clearing runs before the grid is built, so a fully claimed set opens as a fresh cycle.
		checkIfNeedToClearAllRewards ();
		this.createGridWith(REWARD_NUMBER, true);
		rewardTimeScript.parentUI		= this;
		updateRewards ();
	}

	public void updateRewards() {
		GC.game ().updateAllRewardStates ();
        bool allItemsAreCollected                = true;
        // Every slot is checked as the clearing check does, and one slot not claimed shows the
        // timer instead of the claimed-all view.
        for(int a = 0; a < REWARD_NUMBER;a++) {
            RewardTypes rewardState         = GC.game().getRewardsState(a);
            if(rewardState != RewardTypes.RewardClaimed) {
                allItemsAreCollected        = false;
                break;
            }
        }

        // Exactly one of the timer and the claimed-all view is active at a time.
        this.objTimer.SetActive(!allItemsAreCollected);
        this.objClaimedAll.SetActive(allItemsAreCollected);
		// The timer restarts from the game's remaining time on every refresh.
		rewardTimeScript.startTimerFrom (GC.game ().getNeedTimeToNextReview ());
		this.updateGrid ();
	}
	
	protected override void OnCreateButton(GameObject newButton, int position) {
		BtnRewardScript btn =  newButton.GetComponent<BtnRewardScript>();
		btn.initAs(position, this);
		btn.gameObject.SetActive(true);
	}
	
	protected override void OnUpdateButton(GameObject updateButton, int position) {
		BtnRewardScript btn =  updateButton.GetComponent<BtnRewardScript>();
		btn.refresh ();
	}
	
	public override void onNotifyFromButton(int btnID, int actionID) {
		RewardData reward 				= GameData.getActiveRewardFor (btnID);
		// A slot with no active reward is ignored, so nothing is granted or saved.
		if (reward == null) {
			return;
		}
		
		long value						= reward.rewards_value;
		Sprite sp 						= GlobalSprites.factory().rewardTypesToGlobalSprites(reward.rewards_type);
		// The value is granted before the slot is marked claimed and before the config is saved.
		GUtils.changeValueFor((GameIds)reward.rewards_type, value);
		GC.game ().claimReward (btnID);
		updateCounters ();
		GC.get ().saveConfig ();
		CongratsUI cUI = CongratsUI.create ();
		// After the stars finish, the timer restarts, because claiming can change the time until
		// the next reward.
		cUI.showAsStars (0, () => {
			rewardTimeScript.startTimerFrom (GC.game ().getNeedTimeToNextReview ());
		});
		// When the toast ends it hides the congratulation and redraws the slots, so the claimed
		// state appears afterwards.
		cUI.showToast (sp, "+ " + value, TORVOROLoc.Get ("rewardsui_reward_collected"), 1000, () => {
			cUI.onHide ();
			updateRewards ();
		});
	}

    private void checkIfNeedToClearAllRewards() {
        for(int a = 0; a < REWARD_NUMBER;a++) {
            RewardTypes rewardState         = GC.game().getRewardsState(a);
            if(rewardState != RewardTypes.RewardClaimed) {
                return;
            }
        }
        // Runs only when every one of the REWARD_NUMBER slots is claimed.
        GC.game().clearAllRewardsAndStartAgain(GameData.rewardsArray.Count);
    }

    public override void onHide() {
        // Also checked on hide, so claiming the last slot resets the cycle before the next open.
        checkIfNeedToClearAllRewards();
        base.onHide();
    }
}
