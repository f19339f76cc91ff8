/*
 * Level-up panel that is destroyed on hide. It shows the new level and the diamond reward read
 * from "diamondsPerLevel", which defaults to 0. showWithLevel fills the labels, shows the panel
 * and plays the intro. hidePopup resets the effects on awake and when the player taps to close. In
 * the intro, the pulses, sprite animation, sound and confetti start at once, and the tap button
 * and reward panel fade in after 1200 ms.
 */
using System;
using UnityEngine;
public class NewLevelPanelUI : TORVOROGuiPanelInterface
{
	public RapidStartStopParticleScript confetiParticle;

	public GameObject expPanel;

	public TORVOROShowScript btnTapToHide;

	public TORVOROShowScript rewardPanel;

	public TORVOROShowScript pulseOne;

	public TORVOROShowScript pulseTwo;

	public Animator animatorSprite;

	public UILabel lNewLevel;

	public UILabel lDiamondsToAdd;

	public NewLevelPanelUI()
	{
	}

	public static NewLevelPanelUI create()
	{
		NewLevelPanelUI newLevelPanelUI = TORVOROGuiPanelInterface.create<NewLevelPanelUI>("Panels/NewLevelPanelUI", "NewLevelPanelUI");
		newLevelPanelUI.destroyOnHide = true;
		return newLevelPanelUI;
	}

	public override void onAwake(TORVOROData data)
	{
		this.hidePopup();
	}

	public NewLevelPanelUI showWithLevel(int newLevel)
	{
		// Prefixing string.Empty turns the int into label text.
		this.lDiamondsToAdd.text = string.Empty + TORVORO.data().getInt("diamondsPerLevel", 0);
		this.lNewLevel.text = TORVOROLoc.Get("newlevelpanelui_reached_new_level") + " " + newLevel;
		this.onShow();
		this.showPopup();
		GC.get().refreshCounters();
		return this;
	}

	protected void showPopup()
	{
		base.gameObject.SetActive(true);
		this.btnTapToHide.reset();
		this.rewardPanel.reset();
		// The close button stays inactive until the delayed step, so the panel cannot be dismissed
		// in its first 1200 ms.
		this.btnTapToHide.gameObject.SetActive(false);
		this.pulseOne.playBouncing(new Vector3(0.9f, 0.9f, 1f), Vector3.one, 2f);
		this.pulseTwo.playBouncing(new Vector3(0.87f, 0.87f, 1f), Vector3.one, 1.7f);
		// Clears any coroutines still running on this panel from an earlier showing before the new
		// intro starts.
		base.StopAllCoroutines();
		this.animatorSprite.Play("showNewUnlockedSpriteAnim", 0, 0f);
		TORVOROThread.onPostStart(this, 1200, new RunOnThread(delegate
		{
			this.btnTapToHide.gameObject.SetActive(true);
			this.btnTapToHide.playFadeIn(new RunOnThread(delegate
			{
				// After fading in, the button bounces between full size and 0.9 scale.
				this.btnTapToHide.playBouncing(Vector3.one, new Vector3(0.9f, 0.9f, 1f), 2f);
			}));
			this.rewardPanel.playFadeIn(null);
		}));
		FactorySound.factory().playFoundNewItem();
		this.confetiParticle.playParticles(null);
	}

	protected void hidePopup()
	{
		this.confetiParticle.stopParticles();
		this.expPanel.transform.localScale = Vector3.zero;
		this.btnTapToHide.reset();
		this.rewardPanel.reset();
		this.pulseOne.reset();
		this.pulseTwo.reset();
	}

	public void onClickedHidePopup()
	{
		this.hidePopup();
		this.onClickClose();
	}
}
