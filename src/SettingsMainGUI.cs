/*
 * Button handlers for the main settings tab: language choice, loading online saves, export and
 * import, the rate dialog, sharing a text with textureToShare, and restoring purchases. Each
 * handler hands its work to GC.get() or another dialog.
 */
using System;
using UnityEngine;
public class SettingsMainGUI : TORVOROShareInterface
{
	public Texture2D textureToShare;

	public SettingsMainGUI()
	{
	}

	public void onClickedLanguages()
	{
		LanguageDialog.showLanguageDialog();
	}

	public void onClickedOnlineSavesLoad()
	{
		GC.get().startLoadingIAP();
		// The callback is installed on GC before the load starts. It clears itself after
		// reporting, so a later load elsewhere does not show this dialog.
		GC.get().delLoadAction = delegate(bool wasSuccess)
		{
			GC.get().stopLoadingIAP();
			TORVOROBaseAbstract.i("Loading save from settings: " + wasSuccess);
			GC.get().showOKDialog(wasSuccess ? "Loaded saves successfully" : "Loading saves failed", string.Empty, null);
			GC.get().delLoadAction = null;
		};
		GC.get().loadOnlineGameState();
	}

	public void onClickedExportImportSaves()
	{
		// Settings is hidden while export/import is open. Any dialog result reopens settings on
		// tab 0.
		TORVOROGuiPanelInterface.hideIfExist("SettingsGUI");
		TORVOROExportImportScript.create().onShow().setDelegate(delegate(int dialogId, TORVORODialogButtonType dialog)
		{
			SettingsGUI settingsGUI = SettingsGUI.create();
			settingsGUI.onShow();
			settingsGUI.openTab(0);
		});
	}

	public void onClickedRateGame()
	{
		GC.get().showRateAppDialog(delegate
		{
			// The rate-dialog date is recorded, and the config saved, only inside the dialog's
			// callback.
			TORVORO.conf().updateLastShowRateDialogDate();
			GC.get().saveConfig();
		});
	}

	public void onClickedShare()
	{
		this.shareMediaWithPhoto(TORVOROLoc.Get("settingsui_share_text_android"), this.textureToShare);
	}

	public void onClickedRemoveAds()
	{
	}

	public void onClickedRestorePurchases()
	{
		GC.get().restorePurchase();
	}
}
