/*
 * Panel base that owns a horizontal infinity grid. Subclasses report the item count and fill each
 * pooled button as the grid assigns it an index. createGrid builds the grid only when both
 * gridPanel and oneItem are set.
 */
using UnityEngine;


public abstract class TORVOROHorizontalGridGuiPanelInterface : TORVOROGuiPanelInterface
{
	
	public TORVOROInfinityHorizontalGridScript gridPanel;
    public GameObject oneItem;
	
	public abstract void OnCreateButton(TORVOROButtonBaseScript newButton, int position);
	
	public abstract int getCountOfGrid();
	
	protected void createGrid()
	{
		if(gridPanel == null || oneItem == null)
			return;
		
		gridPanel.createGrid(oneItem, this);
	}
	public void updateGrid()
	{
		gridPanel.reupdate();
	}
	
	public TORVOROButtonBaseScript getObjectAt(int id)
	{
		if( gridPanel == null)
			return null;
		
		return gridPanel.getObjectAt(id);
	}
	
	public void refreshGrid()
	{
		gridPanel.refresh();
	}
	
	public void resetPosition()
    {
		gridPanel.resetPosition();
    }
	
	public void scrollToPosition(int pos)
    {
		gridPanel.scrollToPosition(pos);
    }
	
	public override void onHide(){
		
		// Grid layout and scroll are reset while the panel is still active, before the base
		// deactivates it.
		updateGrid();
		resetPosition();
		
		base.onHide();
	}
}
