/*
 * Shows a grid of earned rewards with confetti and a close button that appears after a delay.
 * Callers create the panel and then call onShowWithItems or onShowWithItem, which set itemsToShow
 * before onShow. OnEnable plays the intro, hides the grid buttons, then reveals them with confetti
 * after 100 ms, and fades in a bouncing close button after 1200 ms. onSaveAndHide saves the full
 * game when a UIController exists and only the config otherwise, then closes.
 */
using UnityEngine;
using System;
using System.Collections;

public class GlobalRewardAchieveGUI : TORVOROGridGuiPanelInterface {

	public RapidStartStopParticleScript 			particleConfeti;
	public RapidShowScript							btnClose;
	/// <summary>
	/// Starts empty, so any count taken before items are supplied is zero rather than a null
	/// dereference.
	/// </summary>
	private ArrayList								itemsToShow			= new ArrayList();
	
	public static GlobalRewardAchieveGUI create() {
		return TORVOROGuiPanelInterface.create<GlobalRewardAchieveGUI>("Panels/Game/GlobalRewardAchieveGUI", "GlobalRewardAchieveGUI");
	}
	
	public GlobalRewardAchieveGUI onShowWithItems(ArrayList items) {
		itemsToShow 			= items;
		// The cast assumes onShow returns this panel.
		return (GlobalRewardAchieveGUI)onShow();
	}

	public GlobalRewardAchieveGUI onShowWithItem(GlobalRewardItems item) {
		itemsToShow 			= new ArrayList();
		itemsToShow.Add(item);
		return (GlobalRewardAchieveGUI)onShow();
	}
	
	public override void onShowUpdate () {
		btnClose.reset();
		// The close button is hidden here and is only shown by the delayed fade-in in OnEnable.
		btnClose.gameObject.SetActive(false);
		this.createGridWith(itemsToShow.Count, false);
		this.updateGridToCount (itemsToShow.Count);
		this.updateGrid ();
		updateCounters ();
		particleConfeti.stopParticles();
	}
	
	private void OnEnable() {
		playAnimation(inAnimationName);
		// Reads itemsToShow at enable time, so the items must be assigned before the panel becomes
		// active.
		startPlayingAnimations (itemsToShow.Count);
		GC.get ().refreshCounters ();
		btnClose.gameObject.SetActive(false);
		btnClose.reset ();
		TORVOROThread.onPostStart(this, 1200, () => {
			btnClose.playFadeIn(() => {
				btnClose.gameObject.SetActive(true);
				btnClose.playBouncing(new Vector3(1,1,1), new Vector3(0.9f, 0.9f, 1), 2);
			});
		});
	}
	
	private void startPlayingAnimations(int numberOfItems) {
		this.updateGridToCount (numberOfItems);
		this.updateGrid ();
		
		for (int a = 0; a < numberOfItems; a++) {
			// Buttons are hidden first so that the delayed reveal below shows them all at once.
			GameObject btn	 							= getObjectAt(a);
			if(btn != null) {
				btn.SetActive(false);
			}
		}
		// The 100 ms delay lets the grid settle before the confetti and the button reveal play.
		TORVOROThread.onPostStart(this, 100, () => {
			particleConfeti.playParticles(null);
			for (int a = 0; a < numberOfItems; a++) {
				GameObject btn	 							= getObjectAt(a);
				if(btn != null) {
					btn.SetActive(true);
					btn.GetComponent<GlobalRewardBtnScript>().showButton();
				}
			}
		});
	}
	
	protected override void OnCreateButton(GameObject newButton, int position) {
		GlobalRewardBtnScript btn			= newButton.GetComponent<GlobalRewardBtnScript>();
		btn.initAs(position, this);
		// Every created button starts inactive; startPlayingAnimations activates them.
		btn.gameObject.SetActive(false);
	}
	
	protected override void OnUpdateButton(GameObject updateButton, int position) {
		GlobalRewardBtnScript btn			= updateButton.GetComponent<GlobalRewardBtnScript>();
		btn.initAs(position, this);
		// Positions beyond the item count are hidden so that spare grid cells stay blank.
		if(position < itemsToShow.Count) {
			GlobalRewardItems item 				= (GlobalRewardItems)itemsToShow[position];
			btn.attachValues(item.toAdd, item.icoToShow);
		} else {
		    btn.gameObject.SetActive(false);
		}
	}

	public void onSaveAndHide() {
		if (UIController.getUI () != null) {
			// The full game is saved when the game UI exists; otherwise, only the config is saved.
			GC.get ().saveGame ();
		} else {
			GC.get ().saveConfig ();
		}
		onClickClose ();
	}

	public override void onHide() {
		this.particleConfeti.stopParticles ();
		base.onHide ();
	}
}
