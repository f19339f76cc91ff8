/*
 * Drives one face-down daily-reward card that flips to reveal and grant a random amount. A click
 * plays the flip animation and notifies the parent; onFlipImage shows the reward icon, draws the
 * amount and credits it to the player. refreshAs sets which reward type the card carries and turns
 * it face-down again.
 */
using UnityEngine;
using System;

public class DailyRewardButton : TORVOROButtonBaseScript {
	public UI2DSprite icoSprite;
	public UILabel lText;
	private Animator flipAnimator;
	private RapidButton btnIndide;
	private GameIds rewardsType = GameIds.Ico_Coins;
	
	public override void onAwake() {
		flipAnimator = GetComponent<Animator>();
		flipAnimator.StopPlayback();
		btnIndide = GetComponent<RapidButton>();
	}
	
	protected override void initButton() {
		setClickableState(true);
		reset();
	}
	
	/// <summary>
	/// Face-down state: stopped animator, placeholder icon and no amount text.
	/// </summary>
	private void reset() {
		flipAnimator.StopPlayback();
		icoSprite.sprite2D = GlobalSprites.factory().getUnknown();
		lText.text = string.Empty;
	}
	
	/// <summary>
	/// The incoming id is taken as the reward type, not as a button index.
	/// </summary>
	public override void refreshAs(int newBtnId) {
		rewardsType = (GameIds)newBtnId;
		reset();
	}
	
	public void setClickableState(bool state) {
		if (state) {
			btnIndide.enableBtn();
		} else {
			btnIndide.disableBtn();
		}
	}
	
	/// <summary>
	/// Each call draws a new amount and credits it, so the player is paid once per call.
	/// </summary>
	public void onFlipImage() {
		icoSprite.sprite2D = GlobalSprites.factory().rewardTypesToGlobalSprites((int)rewardsType);

		int arrayLenActionsAndGems = TORVORO.data().getIArray("dailyRewardsCountForActionsAndGems").Length;
		// The random index covers the whole table, since the upper bound of the integer
		// Random.Range is exclusive.
		int rewardCount = TORVORO.data().getIArrayValue("dailyRewardsCountForActionsAndGems", UnityEngine.Random.Range(0, arrayLenActionsAndGems), 0);
		// Coins draw from their own table; experience takes the action-and-gem draw times ten, so
		// a drawn 5 becomes 50.
		if (rewardsType == GameIds.Ico_Coins) {
			int arrayLen = TORVORO.data().getIArray("dailyRewardsCountForMoney").Length;
			rewardCount = TORVORO.data().getIArrayValue("dailyRewardsCountForMoney", UnityEngine.Random.Range(0, arrayLen), 0);
		} else if (rewardsType == GameIds.Ico_Exp) {
			rewardCount *= 10;
		}
		lText.text = "+"+GUtils.formatMoney(rewardCount);
		GUtils.changeValueFor(rewardsType, rewardCount);
	}
	
	public override void onClickedButton() {
		// Restarts the flip animation from its first frame on each click.
		flipAnimator.Play("FlipAnim", -1, 0);
		notifyParentWithId(-1);
	}
}
