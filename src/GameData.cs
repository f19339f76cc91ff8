/*
 * A static store for the game's tables and lookups. The lists are filled from outside, and each
 * lookup returns null or 0 for a missing entry or an out-of-range index instead of throwing.
 * Prices, upgrades and achievement values are read by key from TORVORO.data() on every call.
 * FieldClassComponents maps a mineral type to the component class its field object gets.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The tables CSVDataLoader parses: diggers, actions, reward sets and world parts, with the lookups
/// the game makes into them and into the global values of TORVORO.data().
/// </summary>
public class GameData
{
	public const int NumberOfDiggersUpdates = 22;

	public const string skiRemoveAds = "remove_ads";
	public const string skiDiamondsMegaPack = "diamonds_mega_pack";
	public static readonly string[] skiDiamondsPacks = { "diamonds_pack_0", "diamonds_pack_1", "diamonds_pack_2", "diamonds_pack_3" };
	public static readonly string[] skiMultiSpecialPacks = { "multi_pack_0", "multi_pack_1" };

	public static List<DiggerData> diggersArray = new List<DiggerData>();
	public static List<ActionData> actionsArray = new List<ActionData>();
	public static List<List<RewardData>> rewardsArray = new List<List<RewardData>>();
	public static List<WorldData> worldPartArray = new List<WorldData>();

	/// <summary>
	/// Several minerals share one class; both holders, for example, use WoodenHolderComponent. A
	/// mineral missing from this map has no entry here.
	/// </summary>
	public static Dictionary<MineralType, Type> FieldClassComponents = new Dictionary<MineralType, Type>()
	{
		{ MineralType.MineralTeleport, typeof(TeleportComponent) },
		{ MineralType.MineralWoodHolder, typeof(WoodenHolderComponent) },
		{ MineralType.MineralMetalHolder, typeof(WoodenHolderComponent) },
		{ MineralType.MineralStone_0, typeof(StoneComponent) },
		{ MineralType.MineralExplosionStone_0, typeof(DynamiteStoneComponent) },
		{ MineralType.MineralExplosionStone_1, typeof(DynamiteStoneComponent) },
		{ MineralType.MineralMine_0, typeof(MineComponent) },
		{ MineralType.MineralMine_1, typeof(MineComponent) },
		{ MineralType.MineralImmortal_Base, typeof(ImmortalBaseComponent) },
		{ MineralType.MineralHardToDestroy_1, typeof(HardFieldComponent) },
		{ MineralType.MineralHardToDestroy_2, typeof(HardFieldComponent) },
		{ MineralType.MineralHardToDestroy_AlmostDestroyed_1, typeof(HardFieldBrokenComponent) },
		{ MineralType.MineralHardToDestroy_AlmostDestroyed_2, typeof(HardFieldBrokenComponent) },
		{ MineralType.MineralDeath, typeof(DeathComponent) },
	};

	/// <summary>
	/// Selling prices of the minerals and treasures, indexed by their MineralType value.
	/// </summary>
	public static int[] mineral_1
	{
		// Read from the global data on every access. It is null when the key is missing or not an
		// int array.
		get { return TORVORO.data().getIArray("mineral_1"); }
	}

	/// <summary>
	/// The value of a level table at level, the last one past its end, 0 without a table.
	/// </summary>
	public static int getInt(int[] levels, int level)
	{
		if(levels == null || levels.Length == 0)
			return 0;

		// The level is clamped into the table. With {5, 8, 12}, level 1 gives 8, level 7 gives 12
		// and level -2 gives 5.
		return levels[Math.Max(0, Math.Min(level, levels.Length - 1))];
	}

	public static float getFloat(float[] levels, int level)
	{
		if(levels == null || levels.Length == 0)
			return 0f;

		return levels[Math.Max(0, Math.Min(level, levels.Length - 1))];
	}

	public static ActionData getActionById(int actionID)
	{
		// A linear search that returns the first action with a matching ID, or null.
		for(int i = 0; i < actionsArray.Count; ++i)
		{
			if(actionsArray[i].ID == actionID)
				return actionsArray[i];
		}

		return null;
	}

	public static ActionData getActionFor(int actionID)
	{
		return getActionById(actionID);
	}

	public static DiggerData getDiggerFor(int diggerID)
	{
		// Digger ids are list positions. Out of range gives null.
		if(diggerID < 0 || diggerID >= diggersArray.Count)
			return null;

		return diggersArray[diggerID];
	}

	public static int getAllDiggersCount()
	{
		return diggersArray.Count;
	}

	public static WorldData getWorldPartFor(int worldPart)
	{
		if(worldPartArray == null || worldPart < 0 || worldPart >= worldPartArray.Count)
			return null;

		return worldPartArray[worldPart];
	}

	public static GoalData getGoalFor(int goalPos, int worldPart)
	{
		WorldData data = getWorldPartFor(worldPart);
		if(data == null)
			return null;

		return data.getGoalFor(goalPos);
	}

	public static int getMineralFor(int worldPart, int mineralPos)
	{
		WorldData data = getWorldPartFor(worldPart);
		// A missing world part or mineral slot gives 0, the same value as type 0.
		RandomizerData mineral = (data == null) ? null : data.getMineralFor(mineralPos);
		if(mineral == null)
			return 0;

		return mineral.typeOfDataForMap;
	}

	/// <summary>
	/// Every world sells at the one price table, mineral_1.
	/// </summary>
	public static long getMineralCostFor(int world, int mineralID)
	{
		// The world argument is not used. An id outside the table gives 0.
		return TORVORO.data().getIArrayValue("mineral_1", mineralID, 0);
	}

	public static bool isDiggerUpgradeAvailableFor(int updateID)
	{
		// Only an exact 1 counts. A missing table or entry reads as 0, which means not available.
		return TORVORO.data().getIArrayValue("availableDiggerUpgrades", updateID, 0) == 1;
	}

	/// <summary>
	/// The world argument is unused in this lookup and the next one.
	/// </summary>
	public static long getAchievementExpFor(int world, int mineralID)
	{
		return TORVORO.data().getIArrayValue("achievementExp", mineralID, 0);
	}

	public static long getAchievementRewardFor(int world, int mineralID)
	{
		return TORVORO.data().getIArrayValue("achievementDiamonds", mineralID, 0);
	}

	/// <summary>
	/// Life lost per unit of fall speed, growing with the power of the hit.
	/// </summary>
	public static float getLifeLossValueFor(int damagePower)
	{
		// damagePower is clamped into the table. With no table the result is 0.
		return getFloat(TORVORO.data().getFArray("lifeLossForHitPower"), damagePower);
	}

	public static RewardData getActiveRewardFor(int day)
	{
		if(rewardsArray.Count == 0)
			return null;

		// The reward list is rewardListID modulo the number of lists. With 3 lists, id 7 selects
		// list 1.
		List<RewardData> rewards = rewardsArray[TORVORO.conf().rewardListID % rewardsArray.Count];
		// A day outside the chosen list gives null.
		if(day < 0 || day >= rewards.Count)
			return null;

		return rewards[day];
	}
}
