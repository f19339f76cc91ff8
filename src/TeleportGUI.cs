/*
 * Teleport dialog showing the fixed base entries in basesTeleports and a grid with one button per
 * built teleport. Grid button ids start at SaveWorld.BASES, so each id indexes
 * PlayerController.world().baseBuildings directly. onNotifyFromButton uses that id to move the
 * player if that building is built, then reports OK through the delegate and hides. Each show
 * re-runs the world's teleport check, re-initialises the base entries and resizes the grid.
 */
using UnityEngine;

/// <summary>
/// Teleport controller script.
/// </summary>
public class TeleportGUI : TORVOROGridGuiPanelInterface
{
	// -----------------------------------------------
	// Public Members
	// -----------------------------------------------
	public Sprite baseSprite;
	public Sprite teleportSprite;

	public BtnTeleportScript[] basesTeleports;
	public GameObject lNoTeleports;
	public GameObject gridScrollView;

	// -----------------------------------------------
	// Init
	// -----------------------------------------------
	public static TeleportGUI create(DelegateOnDialogClicked del)
	{
		// This delegate gets OK whenever a destination is clicked, whether or not the player
		// moved.
		TeleportGUI tBoard = create<TeleportGUI>("Prefab/Dialogs/DialogTeleportUI", "DialogTeleportUI");
		tBoard.setDelegate(del);
		return tBoard;
	}

	public override void onShowUpdate()
	{
		// The world's teleport check runs before the grid is sized from
		// getNumberOfBuildedTeleports.
		PlayerController.world().checkIfWeCanBuildTeleport();

		for (int i = 0; i < basesTeleports.Length; i++)
		{
			basesTeleports[i].initAs(i, this);
		}

		this.createGridWith(PlayerController.world().getNumberOfBuildedTeleports(), false);
		this.updateGridToCount(PlayerController.world().getNumberOfBuildedTeleports());

		updateBases();
		// The empty label is shown when nothing from index BASES upward is built; base entries
		// don't count.
		if (checkIfTeleportExist())
		{
			lNoTeleports.SetActive(false);
			gridScrollView.SetActive(true);
		}
		else
		{
			lNoTeleports.SetActive(true);
			gridScrollView.SetActive(false);
		}
	}

	// -----------------------------------------------
	// Grid
	// -----------------------------------------------
	protected override void OnCreateButton(GameObject newButton, int position)
	{
		BtnTeleportScript btnScript = newButton.GetComponent<BtnTeleportScript>();
		// Offset by SaveWorld.BASES; if BASES were 3, grid position 0 would get id 3.
		btnScript.initAs(position + SaveWorld.BASES, this);
	}

	protected override void OnUpdateButton(GameObject updateButton, int position)
	{
		BtnTeleportScript btnScript = updateButton.GetComponent<BtnTeleportScript>();
		btnScript.refresh();
	}

	// -----------------------------------------------
	// Private Members
	// -----------------------------------------------
	private bool checkIfTeleportExist()
	{
		// Scans only the teleport part of baseBuildings, from BASES to the end, and stops at the
		// first built entry.
		for (int i = SaveWorld.BASES; i < PlayerController.world().baseBuildings.Length; i++)
		{
			if (PlayerController.world().baseBuildings[i].isBuild)
			{
				return true;
			}
		}

		return false;
	}

	private void updateBases()
	{
		for (int i = 0; i < basesTeleports.Length; i++)
		{
			basesTeleports[i].refresh();
		}
	}

	// -----------------------------------------------
	// Confirmation
	// -----------------------------------------------

	/// <summary>
	/// Raises the notify button event. Teleports the player when the
	/// chosen building is built.
	/// </summary>
	/// <param name="btnID">Button ID.</param>
	/// <param name="actionID">Action ID.</param>
	public override void onNotifyFromButton(int btnID, int actionID)
	{
		float x, y;
		// Check if we can teleport to given tele-point
		BuildData buildData = PlayerController.world().baseBuildings[btnID];
		// An unbuilt target is skipped without a message, but the dialog still closes below.
		if (buildData.isBuild)
		{
			x = buildData.baseTeleportX;
			y = buildData.baseTeleportY;

			InGameController.get().teleportPlayerTo(x, y);
		}

		// Resume game simulation
		if (delegateDialog != null)
		{
			// Called on both paths, so the caller resumes after any choice.
			delegateDialog(0, TORVORODialogButtonType.DialogOK);
		}

		onHide();
	}

	public override void onNotifyFromButton(int btnID, int actionID, GameObject sender)
	{
	}
}
