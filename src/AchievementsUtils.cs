/*
 * Tracks per-world mineral and treasure achievements as bytes in the game's achievementList, where
 * each world owns a block of WORLD_OFFSET slots addressed as world * 60 + mineral ID. A slot holds
 * 0 when no sprite exists for it (set by checkAchievementsAvability) and 1 when available (set by
 * resetAchievement). Unlocking moves a slot from 1 to 2, and claiming moves it from 2 to 3.
 * Counting and the "next" search both treat slots at 1 or 2 as pending and skip slots at 0 and 3.
 * Any index outside the list reads as -1 through getAchievementValue, so queries on it report
 * nothing.
 */
using UnityEngine;


public class AchievementsUtils : MonoBehaviour {

	private static int IS_UNLOCKED = 2;
	private static int WAS_CALIMED = 3;

	/// <summary>
	/// Slots per world; for example world 2, mineral 5 maps to index 2 * 60 + 5 = 125.
	/// </summary>
	public static int WORLD_OFFSET = 60;

	/// <summary>
	/// Mineral IDs up to Mineral_30 get a mineral sprite. IDs in the treasure range are shifted so
	/// that Mineral_Treasure_0 asks for treasure 0. Any other ID gives null.
	/// </summary>
	public static Sprite getCorrectMineralSprite(MineralType mineralUnlocked)
	{
		if((int)mineralUnlocked >= 0 && (int)mineralUnlocked <= (int)MineralType.Mineral_30)
		{
			//0 , 30
			return FactoryWorldEarthSprite.factory().getMineral((byte)mineralUnlocked);
		}
		else if((int)mineralUnlocked >= (int)MineralType.Mineral_Treasure_0 && (int)mineralUnlocked <= (int)MineralType.Mineral_Treasure_14)
		{
			//31 , 45
			return FactoryWorldEarthSprite.factory().getTreasure((byte)mineralUnlocked - (int)MineralType.Mineral_Treasure_0);
		}

		return null;
	}

	private static int getAchievementValue(int iD)
	{
		// A negative index, a missing list or an index past its end all give -1, so callers treat
		// them like a slot below 1.
		if(iD < 0)
			return -1;
		
		byte[] achievementList = GC.game().achievementList;
		
		if(achievementList == null || achievementList.Length <= iD)
			return -1;
		
		return achievementList[iD];
	}
	public static bool isAchievementUnlocked(int worldID, MineralType mineralID)
	{
		int arrayID = worldID * WORLD_OFFSET + (int)mineralID;
		
		// IDs from Mineral_Special_Treasure_1 upward are not stored and always report true,
		// without a lookup.
		if((int)mineralID >= (int)MineralType.Mineral_Special_Treasure_1)
			return true;
		
		if(getAchievementValue(arrayID) >= IS_UNLOCKED)
			return true;
		
		return false;
	}
	public static bool isAchievementClaimed(int worldID, MineralType mineralID)
	{
		int arrayID = worldID * WORLD_OFFSET + (int)mineralID;
		
		if((int)mineralID >= (int)MineralType.Mineral_Special_Treasure_1)
			return true;
		
		if(getAchievementValue(arrayID) == WAS_CALIMED)
			return true;
		
		return false;
	}
	
	public static bool unlockAchievement(int worldID, MineralType mineralID)
	{
		if((int)mineralID < 0 || (int)mineralID >= (int)MineralType.Mineral_Special_Treasure_1)
			return false;
		
		int arrayID = worldID * WORLD_OFFSET + (int)mineralID;
		int currValue = getAchievementValue(arrayID);
		
		// Only a slot at exactly 1 is promoted; slots at 0 or -1, or already at 2 or 3, are left
		// alone and return false.
		if(currValue == IS_UNLOCKED || currValue == WAS_CALIMED || currValue < 1)
		   return false;

		TORVOROBaseAbstract.i("Unlocking achievement checking for: " + mineralID + " ID: " + arrayID);
		GC.game().achievementList[arrayID] = (byte)IS_UNLOCKED;
		
		return true;
	}
	
	public static bool claimAchievement(int worldID, MineralType mineralID)
	{
		int arrayID = worldID * WORLD_OFFSET + (int)mineralID;
		
		if((int)mineralID >= (int)MineralType.Mineral_Special_Treasure_1)
			return false;
		
		int currValue = getAchievementValue(arrayID);
		
		// Only an unlocked slot can be claimed, so a second claim on the same slot returns false.
		if(currValue == IS_UNLOCKED)
		{
			GC.game().achievementList[arrayID] = (byte)WAS_CALIMED;
			return true;
		}
		
		return false;
	}
	
	public static void resetAchievement()
	{
		for(int i = 0; i < GC.game().achievementList.Length; ++i)
			GC.game().achievementList[i] = 1;
	}
	
	public static int getAchievementCountForWorld(int worldID)
	{	
		int achievementCount = 0;
		int firstIndexFor = WORLD_OFFSET * worldID;
		int currWorldOffset = WORLD_OFFSET + WORLD_OFFSET * worldID;

		// Counts the slots in this world's block that hold 1 or 2; claimed, unavailable and
		// out-of-range slots are skipped.
		for(int id = firstIndexFor; id < currWorldOffset; ++id)
		{
			int achievementValue = getAchievementValue(id);
			if(achievementValue == WAS_CALIMED || achievementValue < 1)
				continue;
			
			++achievementCount;
		}
		
		return achievementCount;
	}

	public static int achievementPosToID(int achievementPosition)
	{
		return achievementPosition;
	}

	public static MineralType getNextNonEmptyAchievementFor(int worldID, MineralType mineralLastId)
	{
		int firstIndexFor = WORLD_OFFSET * worldID;

		// With MineralEmpty the scan starts at the world's first slot, otherwise just after the
		// given mineral. For example, world 1 with last ID 4 starts at 60 + 4 + 1 = 65.
		if(mineralLastId != MineralType.MineralEmpty)
			firstIndexFor = (int)mineralLastId + firstIndexFor + 1;

		int currWorldOffset = WORLD_OFFSET + WORLD_OFFSET * worldID;
		
		for(int id = firstIndexFor; id < currWorldOffset ; ++id)
		{
			int achievementValue = getAchievementValue(id);

			if(achievementValue == WAS_CALIMED || achievementValue < 1)
				continue;

			// The world offset is taken off the absolute index, so the caller gets the mineral ID.
			return (MineralType)(id - WORLD_OFFSET * worldID);
		}

		// MineralDeath signals that no later slot in this world holds 1 or 2.
		return MineralType.MineralDeath;
	}
	
	public static void checkAchievementsAvability()
	{
		if(FactoryWorldEarthSprite.factory() == null)
			return;

		for(int id = 0; id < GC.game().achievementList.Length; ++id)
		{

			// The position inside the world, id % 60, picks a treasure lookup from
			// Mineral_Treasure_0 upward and a mineral lookup below it. Slots with no sprite are
			// set to 0, so every other method skips them.
			if(id % WORLD_OFFSET >= (int)MineralType.Mineral_Treasure_0)
			{
				 
				if(FactoryWorldEarthSprite.factory().getTreasure(id % WORLD_OFFSET - (int)MineralType.Mineral_Treasure_0) == null)
				{
					GC.game().achievementList[id] = 0;
				}
			}
			else
			{
				if(FactoryWorldEarthSprite.factory().getMineral(id % WORLD_OFFSET) == null)
				{
					GC.game().achievementList[id] = 0;
				}
			}
		}
	}

}
