using UnityEngine;

/// <summary>
/// Dialogs and tooltips built from a panel prefab under the last UI root. One instance lives per
/// prefab path until it is destroyed on hide, so asking again for an open one returns it.
/// </summary>
public class TORVORODialog : TORVOROGuiPanelInterface
{

	public static T CreateViewAsDialog<T>(string pathToPrefab) where T : TORVOROGuiPanelInterface
	{
		return create<T>(pathToPrefab);
	}

	public static T CreateViewAsTooltip<T>(string pathToPrefab) where T : TORVOROGuiPanelInterface
	{
		return create<T>(pathToPrefab);
	}

	public static T ShowDialog<T>(string pathToPrefab, string title, string message, DelegateOnDialogClicked dialogDelegate = null) where T : TORVORODialogBase
	{
		T dialog = CreateViewAsDialog<T>(pathToPrefab);
		dialog.setTexts(title, message);
		dialog.setDelegate(dialogDelegate);
		dialog.onShow();

		return dialog;
	}
}
