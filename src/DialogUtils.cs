/*
 * Static helpers that open tooltips and dialogs through TORVORODialog using fixed prefab paths.
 * The yes/no, yes-only and OK helpers share one prefab and differ only in which buttons and title
 * they enable. The rate dialog also grants a one-time diamond reward and saves that fact in the
 * config.
 */
using System;
using UnityEngine;

public class DialogUtils
{
	public static void showTooltip(string textToShow)
	{
		TORVOROToolTipInterface tooltip = TORVORODialog.CreateViewAsTooltip<TORVOROToolTipInterface>("Prefab/tooltipWithText");
		tooltip.destroyOnHide = true;
		tooltip.onShowAsTooltipStatic(textToShow);
	}

	/// <summary>
	/// The one-line tooltip closes itself after hideTimer (1000 by default) through a posted
	/// callback, and is destroyed when hidden.
	/// </summary>
	public static void showTopTooltip(string text, int hideTimer = 1000)
	{
		TORVORODialogBase dialog = TORVORODialog.ShowDialog<TORVORODialogBase>("Prefab/oneLineTootlip", string.Empty, text);
		dialog.destroyOnHide = true;
		TORVOROThread.onPostStart(GC.get(), hideTimer, delegate
		{
			dialog.onHide();
		});
	}

	/// <summary>
	/// closeDialogDelegate runs after any button press, not only after OK.
	/// </summary>
	public static void showRateAppDialog(AdsDelegateEndAds closeDialogDelegate)
	{
		TORVORODialog.ShowDialog<TORVORODialogBase>("Prefab/Dialogs/DialogRate", string.Empty, string.Empty, delegate(int dialogId, TORVORODialogButtonType dialog)
		{
			if (dialog == TORVORODialogButtonType.DialogOK)
			{
				// wasRateClicked is set and saved with the reward, so a second OK adds no diamonds
				// but still opens the store page.
				if (!TORVORO.conf().wasRateClicked)
				{
					// The reward amount comes from the data key "diamondRateToAdd" and falls back
					// to 30 when it is absent.
					int value = TORVORO.data().getInt("diamondRateToAdd", 30);
					GUtils.changeValueFor(GameIds.Ico_Diamonds, value);
					TORVORO.conf().wasRateClicked = true;
					GC.get().saveConfig();
				}
				Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.diggermachine2");
			}
			if (closeDialogDelegate != null)
			{
				closeDialogDelegate();
			}
		});
	}

	public static void showNoInternetDialog()
	{
		// The click delegate is empty, so closing this dialog triggers nothing. NO is hidden,
		// leaving OK and the title.
		TORVORODialog.ShowDialog<TORVORODialogBase>("Prefab/Dialogs/DialogAutoOKNO", TORVOROLocalization.Get("global_warning"), TORVOROLocalization.Get("dialog_no_internet"), delegate
		{
		}).setStateForButtonNO(false).setStateForButtonOK()
			.setStateForTitle();
	}

	public static void showDialogYesNo(string message, string title, DelegateOnDialogClicked delegateForDialog)
	{
		TORVORODialogBase dialog = TORVORODialog.ShowDialog<TORVORODialogBase>("Prefab/Dialogs/DialogAutoOKNO", title, message);
		dialog.setStateForButtonNO();
		dialog.setStateForButtonOK();
		dialog.setStateForTitle();
		dialog.destroyOnHide = true;
		dialog.setDelegate(delegateForDialog);
	}

	public static void showDialogYes(DelegateOnDialogClicked delegateForDialog, string text)
	{
		// The same text fills both the title and the message, but the title is then hidden, so
		// only the message shows.
		TORVORODialogBase dialog = TORVORODialog.ShowDialog<TORVORODialogBase>("Prefab/Dialogs/DialogAutoOKNO", text, text);
		dialog.setStateForButtonNO(false);
		dialog.setStateForButtonOK();
		dialog.setStateForTitle(false);
		dialog.destroyOnHide = true;
		dialog.setDelegate(delegateForDialog);
	}

	public static void showOKDialog(string message, string title, DelegateOnDialogClicked dialogDel)
	{
		TORVORODialogBase dialog = TORVORODialog.ShowDialog<TORVORODialogBase>("Prefab/Dialogs/DialogAutoOKNO", title, message);
		dialog.setStateForButtonNO(false);
		dialog.setStateForButtonOK();
		dialog.setStateForTitle(false);
		dialog.destroyOnHide = true;
		dialog.setDelegate(dialogDel);
	}
}
