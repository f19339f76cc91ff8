/*
 * Looks up the digger's current level for an upgrade and passes it to the lvlOne
 * UpdateLevelStatsScript to display.
 */
using UnityEngine;

public class StatsUpdateScript : MonoBehaviour
{
	public UpdateLevelStatsScript lvlOne;
	
	public StatsUpdateScript ()
	{
	}
	
	public void showForUpgradeWithId(int updateID, int diggerID)
	{
		int level=GC.digger(diggerID).getLevelFor((GameIds)updateID);
		lvlOne.showLevel((GameIds)updateID, level,diggerID);
	}
}
