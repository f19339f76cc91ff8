/*
 * Shows a six-button navigation grid. A click comes back through onNotifyFromButton, which reports
 * OK to the caller and hides the panel. For action 10 it also plays the navigation sound and
 * console animation, then sets the world's compass type from the button id after a delay of 100.
 */
using UnityEngine;

/// <summary>
/// Map controller script.
/// </summary>
public class NavigationGUI : TORVOROGridGuiPanelInterface
{
	// -----------------------------------------------
	// Init
	// -----------------------------------------------
	public override void onAwake(TORVOROData data)
	{
		// The six buttons are built once here; onShowUpdate only refreshes them.
		this.createGridWith(6, true);
	}

	public static NavigationGUI create()
	{
		return create<NavigationGUI>("Prefab/Dialogs/NavigationGUI", "NavigationGUI");
	}
	
	// -----------------------------------------------
	// Queries
	// -----------------------------------------------
	public override void onShowUpdate()
	{
		this.updateGrid();
	}

	// -----------------------------------------------
	// Grid
	// -----------------------------------------------
	protected override void OnCreateButton(GameObject newButton, int position)
	{
		BtnNavigationScript btnScript = newButton.GetComponent<BtnNavigationScript>();
		btnScript.initAs(position, this);
	}

	protected override void OnUpdateButton(GameObject updateButton, int position)
	{
		BtnNavigationScript btnScript = updateButton.GetComponent<BtnNavigationScript>();
		btnScript.refresh();
	}

	// -----------------------------------------------
	// Com
	// -----------------------------------------------

	/// notifyInts:
	/// First = id of buttons as navigation ids
	public override void onNotifyFromButton(int btnID, int actionID)
	{
		if (delegateDialog != null)
		{
			// The caller is told OK before the action is checked, so it resumes whichever action
			// was chosen.
			delegateDialog(0, TORVORODialogButtonType.DialogOK);
		}

		onHide();

		if (actionID == 10)
		{
			FactorySound.factory().playTurnOnNavigation();
			ConsoleUtils.onPlayNavigationSearching();

			// short wait, to see console animation
			TORVOROThread.onPostStart(GC.get(), 100, delegate ()
			{
				// The compass type is the button id plus one, cast through byte; button 0 gives
				// CompasType value 1.
				PlayerController.world().compasType = (CompasType)((byte)(btnID + 1));
			});
		}
	}
}
