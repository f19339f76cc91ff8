/*
 * Drives one day of the daily-reward calendar, showing the reward for that day and its state.
 * refresh reads the reward data and the player's state for this day and switches among three
 * looks: claimed, available (pulsing and clickable) and locked. Clicking claim hands the claim to
 * the parent panel, disables the button and redraws it.
 */
using UnityEngine;
using System;

public class BtnRewardScript : TORVOROButtonBaseScript {
	private UISprite backgroundSprite;
	private UIButton btnSprite;
	private BoxCollider buttonColider;
	public GameObject locked;
	public GameObject available;
	public GameObject claimed;
	public UILabel lDay;
	public UI2DSprite rewardSprite;
	public UILabel lCount;
	public TweenScale availableScaleAnimation;

	protected override void initButton() {
		// The three components are looked up once and cached, since refresh relies on all of them.
		if (backgroundSprite == null) {
			backgroundSprite = GetComponent<UISprite>();
		}
		if (buttonColider == null) {
			buttonColider = GetComponent<BoxCollider>();
		}
		if (btnSprite == null) {
			btnSprite = GetComponent<UIButton>();
		}
				
		// Days are shown counting from 1 while btnID counts from 0.
		lDay.text = TORVOROLoc.Get("rewardsui_day")+" "+(btnID+1);
		refresh();
	}
	
	public override void refresh() {
		RewardData data = GameData.getActiveRewardFor(btnID);
		
		// Without reward data for this day, refresh returns and leaves the button as it was.
		if (data == null) {
			return;
		}
		
		lDay.text = TORVOROLoc.Get("rewardsui_day")+" "+(btnID+1);
		lCount.text = "x "+GUtils.formatMoney(data.rewards_value);
		rewardSprite.sprite2D = GlobalSprites.factory().rewardTypesToGlobalSprites(data.rewards_type);

		RewardTypes curentState = GC.game().getRewardsState(btnID);
		// The first day counts as available even when its stored state says not available.
		if (btnID == 0 && curentState == RewardTypes.RewardNotAvailable) {
			curentState = RewardTypes.RewardAvailable;
		}

		if (curentState == RewardTypes.RewardClaimed) {
			btnSprite.SetState(UIButtonColor.State.Normal, true);
			UIUtils.setGradient(backgroundSprite);
			availableScaleAnimation.enabled = false;
			// Disabling the collider stops claimed and locked days from receiving clicks; only the
			// available state turns it on.
			buttonColider.enabled = false;
			locked.SetActive(false);
			available.SetActive(false);
			claimed.SetActive(true);
		} else if (curentState == RewardTypes.RewardAvailable) {
			btnSprite.SetState(UIButtonColor.State.Normal, true);
			UIUtils.setGradient(backgroundSprite, false, true);
			availableScaleAnimation.enabled = true;
			availableScaleAnimation.PlayForward();
			buttonColider.enabled = true;
			locked.SetActive(false);
			available.SetActive(true);
			claimed.SetActive(false);
		} else {
			btnSprite.SetState(UIButtonColor.State.Normal, true);
			UIUtils.setGradient(backgroundSprite);
			availableScaleAnimation.enabled = false;
			buttonColider.enabled = false;
			locked.SetActive(true);
			available.SetActive(false);
			claimed.SetActive(false);
		}
	}
	
	public void onClickedClaim() {
		// The parent is notified first, so the refresh below reads whatever reward state the
		// parent leaves behind.
		notifyParentWithId(1);
		btnSprite.SetState(UIButtonColor.State.Normal, true);
		buttonColider.enabled = false;
		refresh();
		FactorySound.factory().playAddCoins();		
	}
}
