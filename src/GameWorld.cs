/*
 * Game-specific world map. On screens with a height-to-width ratio between 0.74 and 0.76, the map
 * width is cut to 11. On each world-item refresh, the player position is passed to the base
 * controller, the foreground is toggled by depth, and an autosave runs at most every 30 seconds
 * while unpaused. Replaceable objects are cast to Field and refreshed.
 */
using System;
using UnityEngine;

public class GameWorld : MapXY {
	public GameWorld(){}

	public BaseControllerScript baseContrl;

	public void pauseResumeGameWorld(bool isPause)
	{
		this.worldParentObj.SetActive (!isPause);
	}

	public override void onAwake ()
	{
		float screenphoneRatio = (float)Screen.height / (float)Screen.width;
		TORVOROBaseAbstract.d ("Ratio " + screenphoneRatio + " W: " + Screen.width + " H: " + Screen.height);
		if (screenphoneRatio > 0.74 && screenphoneRatio < 0.76) 
		{
			this.mapX = 11;
		}
	}
	

	public Field getField(int x, int y)
	{
		return (Field)getFieldFor (x, y);
	} 

	/// <summary>
	/// Grid to world position, with rows going downward: a box size of (1,1) maps (3,5) to (3,-5).
	/// </summary>
	public static Vector2 getRecountedFieldPos(int x, int y)
	{
		return new Vector2(x * GC.worldBoxSize.x, y * -GC.worldBoxSize.y);
	}

	public override void onRefreshWorldItems ()
	{
		if (InGameController.get () == null || InGameController.getPlayer () == null) 
		{
			return;
		}

	
		float playerPosY = InGameController.getPlayer ().getPlayerPosY ();
		this.baseContrl.updateBaseData (InGameController.getPlayer ().gameObject.transform.position, playerPosY, false);
		// The foreground is shown only while the player is at y -10 or above.
		if (playerPosY < -10)
		{
			InGameController.get().setStateForForeground(false);
		} 
		else 
		{
			InGameController.get().setStateForForeground(true);
		}
		this.updateSaves ();
	}

	private void updateSaves ()
	{
		// A time scale under 0.1 counts as paused, and no save happens.
		if (Time.timeScale < 0.1f) 
		{
			return;
		}

		if (TORVOROUtils.getTimeInSeconds () - PlayerController.get ().lastSaveTimeInSeconds > 30) 
		{
			TORVOROBaseAbstract.d ("AUTOSAVING....");
			PlayerController.get ().save ();
		}
	}

	override protected void refreshReplacableField(IReplacebleXYObject ro)
	{
		if (ro == null) 
		{
			return;
		}
		
		Field field = (Field)ro;
		
		field.refreshField ();
	}
	
	override protected void updateActionForReplacableField(IReplacebleXYObject ro)
	{
		if (ro == null) 
		{
			return;
		}
		Field field = (Field)ro;
		
		field.updateFieldActions ();
	}
}
