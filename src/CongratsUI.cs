/*
 * Drives a shared celebration panel with four effects: confetti, yellow stars, a reward toast and
 * a text-and-icon popup. Each show method calls onShow first, then activates and starts only its
 * own effect, and returns the panel so calls can be chained. initAll stops and deactivates all
 * four effects. It runs on awake and again on every hide, so each showing starts from a blank
 * state. Hiding also saves the game.
 */
using System;
using UnityEngine;
public class CongratsUI : TORVOROGuiPanelInterface
{
	public RapidStartStopParticleScript confetiParticle;

	public TORVOROStartStopParticleScript yellowStars;

	public RewardBottomPopup rewardToast;

	public CongratsTextWithIconPopup congratsPopup;

	public CongratsUI()
	{
	}

	public static CongratsUI create()
	{
		return TORVOROGuiPanelInterface.create<CongratsUI>("Panels/CongratsPanelUI", "CongratsPanelUI");
	}

	public override void onAwake(TORVOROData data)
	{
		this.initAll();
	}

	private void initAll()
	{
		this.yellowStars.stopParticles();
		this.rewardToast.hideReward();
		this.congratsPopup.hidePopup();
		this.confetiParticle.stopParticles();
		this.confetiParticle.gameObject.SetActive(false);
		this.yellowStars.gameObject.SetActive(false);
		this.rewardToast.gameObject.SetActive(false);
		this.congratsPopup.gameObject.SetActive(false);
	}

	public CongratsUI playConfetti()
	{
		this.onShow();
		this.confetiParticle.gameObject.SetActive(true);
		this.confetiParticle.playParticles(null);
		return this;
	}

	public CongratsUI stopConfetti()
	{
		this.confetiParticle.stopParticles();
		return this;
	}

	/// <summary>
	/// delEnd is scheduled for time + 500 ms, so with time 1000 it runs after 1500 ms. The stars
	/// themselves end on their own callback, not on this timer.
	/// </summary>
	public CongratsUI showAsStars(int time, RunOnThread delEnd)
	{
		this.onShow();
		this.yellowStars.gameObject.SetActive(true);
		// The stars stop themselves once playParticles reports that it has finished.
		this.yellowStars.playParticles(delegate
		{
			this.yellowStars.stopParticles();
		});
		TORVOROThread.onPostStart(GC.get(), time + 500, delEnd);
		return this;
	}

	public CongratsUI showToast(Sprite spriteToShow, string textToShow, string title, int timeToHide, RunOnThread delEnd)
	{
		this.onShow();
		this.rewardToast.gameObject.SetActive(true);
		this.rewardToast.showRewardCollected(spriteToShow, textToShow, title, timeToHide);
		// As with the stars, the end callback comes 500 ms after the toast's hide time. With
		// timeToHide 2000, delEnd runs at 2500 ms.
		TORVOROThread.onPostStart(GC.get(), timeToHide + 500, delEnd);
		return this;
	}

	public CongratsUI showTextIcoToast(Sprite spriteToShow, string title, string bottomTitle, OnEndParticleSystemDelegate finishDelegate = null)
	{
		this.onShow();
		this.congratsPopup.gameObject.SetActive(true);
		this.congratsPopup.showPopup(spriteToShow, bottomTitle, title, finishDelegate);
		return this;
	}

	public CongratsUI showTextIcoToastWithoutClose(Sprite spriteToShow, string title, string bottomTitle, OnEndParticleSystemDelegate finishDelegate = null)
	{
		this.onShow();
		this.congratsPopup.gameObject.SetActive(true);
		// Same steps as showTextIcoToast, except that it passes an extra false argument to
		// showPopup.
		this.congratsPopup.showPopup(spriteToShow, bottomTitle, title, false, finishDelegate);
		return this;
	}

	public override void onHide()
	{
		base.onHide();
		// The save happens before initAll resets the effects, so every hide persists the game
		// once.
		GC.get().saveGame();
		this.initAll();
	}
}
