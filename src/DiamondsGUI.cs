/*
 * Store panel whose buying buttons are given their index on every show, followed by a counter
 * refresh and a config save after any button notifies it. onClaimFreeMoney fires button 0 directly
 * and then runs the same notification path.
 */
using UnityEngine;
using System;

public class DiamondsGUI : TORVOROGuiPanelInterface {

	public TORVOROButtonBaseScript[] 				buttonsBuying;
	public UIScrollView 						scrollView;
	
	private void scrollToMoney() {
		if(scrollView == null) {
			return;
		}
		// The view is reset on every show, so it opens at its start position rather than where the
		// player last scrolled.
		scrollView.ResetPosition();
		scrollView.UpdatePosition();
	}
	
	public override void onShowUpdate() {
		base.onShowUpdate();
		updateCounters ();
		this.scrollToMoney();
		if (CitySC.get () != null) {
			CitySC.get ().setAsVisible (true);
		}
        for(int a=0; a < buttonsBuying.Length; a++) {
            // Null slots in the array are skipped, so gaps in the button array do not throw.
            if(buttonsBuying[a] != null) {
		        buttonsBuying [a].initAs (a, this);
            }
        }
	}
	
	public override void onNotifyFromButton(int btnID, int actionID) {
		updateCounters ();
		GC.get ().saveConfig ();
	}
	
	public void onClaimFreeMoney() {
		buttonsBuying [0].onClickedButton ();
		onNotifyFromButton (0, 0);
	}
}
