/*
 * The instance methods wrap the static helpers with this panel's own gridItems list. Creating
 * appends copies of oneItem up to count, after first destroying the old ones unless reuseOld is
 * set. Updating deactivates copies past count and calls the update hook on the rest, so copies are
 * never removed on a smaller count. Each call sets repositionNow so NGUI lays the grid out again.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base for panels whose content is a plain NGUI grid: one copy of oneItem per element, filled
/// through OnCreateButton when made and OnUpdateButton when refreshed. With reuseOld the copies
/// already made are kept; without it the grid is built again from nothing.
/// </summary>
public abstract class TORVOROGridGuiPanelInterface : TORVOROGuiPanelInterface
{

	public UIGrid gridPanel;
	public GameObject oneItem;

	private List<GameObject> gridItems = new List<GameObject>();

	protected abstract void OnCreateButton(GameObject newButton, int position);

	protected virtual void OnUpdateButton(GameObject updateButton, int position)
	{
	}

	/// <summary>
	/// This overload also passes the previous item visited, which is null for the first. By default
	/// it drops that and calls the two-argument version.
	/// </summary>
	protected virtual void OnUpdateButton(GameObject updateButton, GameObject prevUpdatedButton, int position)
	{
		OnUpdateButton(updateButton, position);
	}

	protected void createGridWith(int count, bool reuseOld)
	{
		createGridWith(gridPanel, oneItem, ref gridItems, count, reuseOld, OnCreateButton);
	}

	public void updateGrid()
	{
		updateGridToCount(gridItems.Count);
	}

	public void updateGridToCount(int count)
	{
		GameObject prevButton = null;
		// Items at or past count are deactivated. Items below count go to the hook without their
		// active state being changed.
		for (int i = 0; i < gridItems.Count; i++)
		{
			if (i >= count)
			{
				gridItems[i].SetActive(false);
				continue;
			}
			OnUpdateButton(gridItems[i], prevButton, i);
			prevButton = gridItems[i];
		}
		gridPanel.repositionNow = true;
	}

	public GameObject getObjectAt(int id)
	{
		if (id < 0 || id >= gridItems.Count)
			return null;

		return gridItems[id];
	}

	/******** static grids ********/

	public static void createGridWith(UIGrid grid, GameObject oneItem, ref List<GameObject> items, int count, bool reuseOld, OnCreateButton createDelegate)
	{
		if (items == null)
			items = new List<GameObject>();

		if (!reuseOld)
		{
			for (int i = 0; i < items.Count; i++)
			{
				// Destroy takes effect at the end of the frame, so the old copies exist until
				// then.
				Destroy(items[i]);
			}
			items.Clear();
		}

		// The loop starts at the existing count. With 3 kept copies and count 5, only indices 3
		// and 4 are made and passed to the create hook.
		for (int i = items.Count; i < count; i++)
		{
			GameObject newButton = NGUITools.AddChild(grid.gameObject, oneItem);
			// Each copy is activated explicitly because the template is kept inactive below.
			newButton.SetActive(true);
			items.Add(newButton);

			if (createDelegate != null)
				createDelegate(newButton, i);
		}

		// The template is hidden after cloning so it never shows as a grid element.
		oneItem.SetActive(false);
		grid.repositionNow = true;
	}

	public static void updateGrid(UIGrid grid, ref List<GameObject> items, OnUpdateButton updateDelegate)
	{
		updateGridToCount(grid, ref items, items.Count, updateDelegate);
	}

	public static void updateGridToCount(UIGrid grid, ref List<GameObject> items, int count, OnUpdateButton updateDelegate)
	{
		for (int i = 0; i < items.Count; i++)
		{
			if (i >= count)
			{
				items[i].SetActive(false);
				continue;
			}
			if (updateDelegate != null)
				updateDelegate(items[i], i);
		}
		grid.repositionNow = true;
	}
}
