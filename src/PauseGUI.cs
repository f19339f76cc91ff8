/*
 * Pause panel whose click handlers go to the main menu, the settings, the ad-removal purchase or
 * close. Leaving for the City scene goes through GC.checkIfItIsBossMode, which receives the scene
 * load as its callback.
 */
using UnityEngine;

/// <summary>
/// Pause controller script.
/// </summary>
public class PauseGUI : TORVOROGuiPanelInterface
{
	// -----------------------------------------------
	// Init
	// -----------------------------------------------
	public static PauseGUI create()
	{
		return create<PauseGUI>("Panels/Game/PauseUI", "PauseUI");
	}

	// -----------------------------------------------
	// Queries
	// -----------------------------------------------
	public override void onShowUpdate()
	{
		TORVORO.checkInternetConnection();
	}

	// -----------------------------------------------
	// On clicked
	// -----------------------------------------------
	public void onClickedMainMenu()
	{
		GC.get().checkIfItIsBossMode(delegate ()
		{
			GC.get().onLoadScene((int)GlobalDefinitions.GameLevels.City, true);
		});
	}

	public void onClickedSettings()
	{
		// Without a UIController UI, a standalone SettingsGUI opens on the settings tab, and this
		// panel hides until the settings delegate shows it again.
		if (UIController.getUI() == null)
		{
			SettingsGUI settingsGui = SettingsGUI.create();
			if (settingsGui != null)
			{
				settingsGui.onShow();
				settingsGui.openTab(SettingsTabGuiType.SETTINGS_TAB);
				this.onHide();
				settingsGui.setDelegate(delegate (int dialogId, TORVORODialogButtonType dialog)
				{
					this.onShow();
				});
				return;
			}
		}

		TORVOROGuiPanelInterface dialogSettings = UIController.getUI().openSettings();
		// The settings dialog from UIController is destroyed when hidden, and its delegate shows
		// this panel again.
		dialogSettings.destroyOnHide = true;

		dialogSettings.setDelegate(delegate (int dialogId, TORVORODialogButtonType dialog)
		{
			this.onShow();
		});
	}

	public void onClickedRemoveAds()
	{
		GC.get().onPurchaseItem(GameData.skiRemoveAds, delegate (bool success)
		{
			// The panel is shown again whether or not the purchase succeeded.
			this.onShow();
		});
	}

	public void onClickedContinue()
	{
		this.onClickClose();
	}
}
