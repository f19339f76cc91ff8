/*
 * Links tab buttons to panels by index, so button i shows guiViews[i]. Awake hands every button
 * its index and a delegate that routes clicks to selectTab, and hides all panels. selectTab shows
 * the chosen panel, hides the others and remembers the index. guiViews needs at least as many
 * entries as tabButtons.
 */
using UnityEngine;

public class TORVOROTabBarProvider : MonoBehaviour {
	
	public TORVOROTabButtonScript[] tabButtons;
	public TORVOROGuiPanelInterface[] guiViews;

	private OnTabBarChanged tabDelegate;

	public int lastAndFirstTab = 0;

	private bool tabsInitiated = false;

	void Awake () {
		initTabs ();
	}

	void initTabs () {
		if (tabsInitiated) {
			return;
		}
		tabsInitiated = true;
		tabDelegate += OnTabBarChanged;
		
		createButtons();		
		createViews();
	}
	
	private void OnTabBarChanged(int tabBarId, bool state) {
		
		selectTab(tabBarId);
	}

	private void createButtons() {
		if (tabButtons == null) {
			return;
		}

		for (int i = 0; i < tabButtons.Length; i++) {
			TORVOROTabButtonScript tabBtn = tabButtons[i];



			tabBtn.initAsTabButton(i, false, tabDelegate);
		}
	}

	private void createViews() {
		if (guiViews == null) {
			return;
		}
		
		for (int i = 0; i < guiViews.Length; i++) {
			TORVOROGuiPanelInterface view = guiViews[i];
			view.onHide();
		}
	}
	public void selectTab(int id) {
		// Runs the one-time setup, so selectTab also works before this component's Awake has run.
		initTabs ();
		
		// With no button array, only the first panel is shown.
		if (tabButtons == null) {
			guiViews[0].onShow();
			return;
		}

		for (int i = 0; i < tabButtons.Length; i++) {

			if (i == id) {

				guiViews[i].onShow();	
				tabButtons[i].selectButton();
				
				lastAndFirstTab = i;
			} else {

				guiViews[i].onHide();	
				tabButtons[i].deselectButton();
			}
		}
	}

	public void onHide() {	
		if (tabButtons == null) {
			guiViews[0].onHide();
			return;
		}

		for (int i = 0; i < tabButtons.Length; i++) {

			guiViews[i].onHide();	
			tabButtons[i].deselectButton();
		}
	}
}
