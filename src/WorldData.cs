using System;

/// <summary>
/// One world part from a WT row of the world table. Columns: ID, deep, min level, goals
/// ("type,value|..."), minerals and treasures ("type,percent,fromDepth,toDepth|..."), then the
/// optional obstacles (same form), base build cost ("type,value|...") and the five roll thresholds
/// ("995,987,820,750,450").
/// </summary>
public class WorldData
{
	public int ID;
	public string deepData;
	public int userMinLevel;
	public GoalData[] availableGoals;
	public RandomizerData[] availableMinerals;
	public RandomizerData[] availableObstacles;
	public TypeValueData[] baseBuildCost;
	public int[] rangeOfTypes;

	public WorldData(int ID, string deep, string minLevel, string goals, string minerals, string obstacles, string buildCost, string ranges)
	{
		this.ID = ID;
		deepData = deep;
		userMinLevel = int.Parse(minLevel);
		availableGoals = GoalData.create(goals);
		availableMinerals = RandomizerData.create(minerals);
		availableObstacles = RandomizerData.create(obstacles);
		if (!String.IsNullOrEmpty(buildCost))
		{
			baseBuildCost = TypeValueData.create(buildCost);
		}
		if (!String.IsNullOrEmpty(ranges))
		{
			rangeOfTypes = Array.ConvertAll(ranges.Split(','), int.Parse);
		}
	}

	public GoalData getGoalFor(int pos)
	{
		if (pos < 0 || pos >= availableGoals.Length)
		{
			return null;
		}
		return availableGoals[pos];
	}

	public RandomizerData getMineralFor(int pos)
	{
		if (pos < 0 || pos >= availableMinerals.Length)
		{
			return null;
		}
		return availableMinerals[pos];
	}

	public int getAvailableTreasuresCount()
	{
		int count = 0;
		for (int i = 0; i < availableMinerals.Length; i++)
		{
			if (availableMinerals[i].typeOfDataForMap >= (int)MineralType.Mineral_Treasure_0 && availableMinerals[i].typeOfDataForMap <= (int)MineralType.Mineral_Treasure_14)
			{
				count++;
			}
		}
		return count;
	}
}
