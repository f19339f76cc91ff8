/*
 * Panel base that holds a vertical grid script and forwards grid calls to it. Subclasses must
 * supply the item count and a per-button fill method. createGrid builds the grid only when both
 * gridPanel and oneItem are set.
 */
using UnityEngine;

public abstract class TORVOROVerticalGridGuiPanelInterface : TORVOROGuiPanelInterface
{
	
	
	public TORVOROInfinityVerticalGridScript gridPanel;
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
	
	public void refreshGrid()
	{
		gridPanel.refresh();
	}
	
	public TORVOROButtonBaseScript getObjectAt(int id)
	{
		if( gridPanel == null)
			return null;
		
		return gridPanel.getObjectAt(id);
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
