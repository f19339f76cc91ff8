/*
 * Updates per-world goal counters on a SaveWorld. Depth goals keep the largest absolute value
 * seen, and count goals add to the stored value through upgradeGoalFor.
 */
using UnityEngine;

public class GoalUtils {

	public static void updateDiggingDeepGoal(SaveWorld activeWorld, int ID, int newValue)
	{
		// Depth is kept as a magnitude, so digging to -40 records 40; a value equal to the stored
		// one is written again.
		newValue = System.Math.Abs(newValue);
		
		long currValue = activeWorld.getGoalValueFor(ID);

		if(currValue > newValue)
			return;

		activeWorld.setGoalFor((uint)newValue, ID);
	
	}
	
	public static void updateDiggingFieldCountGoal(SaveWorld activeWorld, int ID, int toAdd)
	{
		updateGoalWorldValueFor(activeWorld, ID, toAdd);
	}
	
	public static void updateGoalWorldValueFor(SaveWorld activeWorld, int ID, int toAdd)
	{
		activeWorld.upgradeGoalFor((uint)toAdd, ID);
	}
				
	/// <summary>
	/// Raises the stored goal to newValue; a lower value leaves it as it is.
	/// </summary>
	public static void setGoalWorldValueFor(SaveWorld activeWorld, int ID, long newValue)
	{		
		long currValue = activeWorld.getGoalValueFor(ID);

		// For example, with 10 stored, a new value of 10 or 7 writes nothing, while 12 is stored
		// as a uint.
		if(currValue >= newValue)
			return;
		
		activeWorld.setGoalFor((uint)newValue, ID);
	}
}
