/*
 * Horizontal grid of upgradeable actions. On awake it collects the ID of each action index below
 * GameProgress.ACTIONS that has data, sorts the IDs by required user level, and builds the grid.
 * Each button receives the ID at its position. Button notifications refresh the grid and counters
 * and save the config. checkAvability separately reports whether any action is currently
 * affordable.
 */
using System.Collections.Generic;
public class UpgradeItemsGUI : TORVOROHorizontalGridGuiPanelInterface
{
	private List<int> idsList = new List<int>();

	public UpgradeItemsGUI()
	{
	}

	public static UpgradeItemsGUI create()
	{
		return TORVOROGuiPanelInterface.create<UpgradeItemsGUI>("Panels/UpgradeItemsUI", "UpgradeItemsGUI");
	}

	public override void onAwake(TORVOROData data)
	{
		for (int i = 0; i < GameProgress.ACTIONS; i++)
		{
			ActionData action = GameData.getActionFor(i);
			if (action != null)
			{
				this.idsList.Add(action.ID);
			}
		}
		// The comparator returns -1 when x needs a higher level, so higher requirements come
		// first: levels 3, 1, 5 sort to 5, 3, 1. Equal levels compare as 0, and List.Sort is
		// unstable, so their relative order is not fixed.
		this.idsList.Sort((int x, int y) => (GameData.getActionById(x).actions_required_user_level_to_unlock <= GameData.getActionById(y).actions_required_user_level_to_unlock) ? ((GameData.getActionById(x).actions_required_user_level_to_unlock >= GameData.getActionById(y).actions_required_user_level_to_unlock) ? 0 : 1) : -1);
		this.createGrid();
	}

	public override int getCountOfGrid()
	{
		return this.idsList.Count;
	}

	/// <summary>
	/// Returns true at the first action that is not maxed and whose price the current diamonds
	/// cover. That price is the unlock cost while the action is locked, otherwise the upgrade
	/// price.
	/// </summary>
	public static bool checkAvability()
	{
		for (int i = 0; i < GameProgress.ACTIONS; i++)
		{
			if (!GC.game().isMaxActionForId((GameIds)i))
			{
				if (!GC.game().isUnlockedAction((GameIds)i))
				{
					long actions_unlock_cost = GameData.getActionFor(i).actions_unlock_cost;
					if (GC.game().diamonds >= actions_unlock_cost)
					{
						return true;
					}
				}
				else
				{
					long actionUpdatePriceForId = GC.game().getActionUpdatePriceForId((GameIds)i);
					if (GC.game().diamonds >= actionUpdatePriceForId)
					{
						return true;
					}
				}
			}
		}
		return false;
	}

	public override void onShowUpdate()
	{
		this.updateGrid();
		this.updateCounters();
	}

	public override void OnCreateButton(TORVOROButtonBaseScript newButton, int position)
	{
		BtnUpgradeItemsScript btnUpgradeItemsScript = (BtnUpgradeItemsScript)newButton;
		// position indexes the sorted idsList, so button order follows the level sort.
		btnUpgradeItemsScript.initAs(this.idsList[position], this);
	}

	public override void onNotifyFromButton(int btnID, int actionID)
	{
		this.refreshGrid();
		this.updateCounters();
		GC.get().saveConfig();
	}
}
