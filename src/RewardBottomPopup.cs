/*
 * Shows a popup for a collected reward with icon, amount and title, plays its show animation and,
 * after timeToHide, its hide animation. hideReward deactivates the popup at once.
 */
using UnityEngine;
using System;

public class RewardBottomPopup : MonoBehaviour {

	public UI2DSprite icoSprite;
	public UILabel tvHowMuch;
	public UILabel lTitle;
	private Animator rewardAnimator;
	public UISprite rewardColor;

	public void showRewardCollected(Sprite rewardSprite, string rewardText, string title, int timeToHide) {
		// The animator is fetched and enabled lazily on first use, by either method.
		if (rewardAnimator == null) {
			rewardAnimator = GetComponent<Animator>();
			rewardAnimator.enabled = true;
		}
		gameObject.SetActive(true);
		
		tvHowMuch.text = rewardText;
		lTitle.text = title;
		icoSprite.sprite2D = rewardSprite;
		// Alpha is reset in case the previous hide left the popup faded.
		rewardColor.alpha = 1.0f;
		rewardAnimator.Play("tooltipShowToCenterAnim");
		
		// Stops the previous popup's delayed hide, which runs on this popup, so it cannot cut this
		// one short.
		StopAllCoroutines();
		TORVOROThread.onPostStart(this, timeToHide, () => {
			rewardAnimator.Play("tooltipHideToBottomAnim");
		});
	}
	
	public void hideReward() {
		if (rewardAnimator == null) {
			rewardAnimator = GetComponent<Animator>();
			rewardAnimator.enabled = true;
		}
		gameObject.SetActive(false);
	}
}
