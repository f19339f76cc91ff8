/*
 * Swaps between enabled and disabled child objects to show a tab's selected state. A click on an
 * unselected tab plays the tab sound and reports its index to the delegate. The button updates its
 * own look only when no delegate is set.
 */
using UnityEngine;

public class TORVOROTabButtonScript : MonoBehaviour {

	public GameObject btnEnable;
	public GameObject btnDisable;

	private OnTabBarChanged tabBarDelegate;
	private int btnId;
	private bool btnState = true;

	public void initAsTabButton (int id, bool startState, OnTabBarChanged del) {
		btnId = id;
		tabBarDelegate = del;
		btnState = startState;
		updateButtonState (btnState);
	}

	private void updateButtonState (bool state) {
		if (state) {
			btnEnable.gameObject.SetActive(true);
			btnDisable.gameObject.SetActive(false);
		} else {
			btnEnable.gameObject.SetActive(false);
			btnDisable.gameObject.SetActive(true);
		}
	}

	public void selectButton() {
		btnState = true;
		updateButtonState (btnState);
	}

	public void deselectButton() {
		btnState = false;
		updateButtonState (btnState);
	}

	public void changeButtonState() {

		if (btnState) {
			//dont allow you to click on the button again
			return;
		}
		TORVOROFactorySound.Instance().playChangeTab();
		// With a delegate, the look is left to the delegate's owner; TORVOROTabBarProvider's owner
		// calls selectButton or deselectButton.
		btnState = !btnState;
		if (tabBarDelegate != null) {
			tabBarDelegate.Invoke (btnId, btnState);
	    } else {
			updateButtonState (btnState);
		}
	}
}
