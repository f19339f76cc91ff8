using System;
using System.Collections.Generic;

/// <summary>
/// The player's progress that GC.game() returns and GC.saveGame/loadGame write and read: the
/// currencies, experience and level, diggers, actions, rewards, puzzle parts, passed world parts,
/// found minerals and the statistics. Action ids are taken in both forms, 0.. and 200...
/// </summary>
public class GameProgress
{
	public const int START_DIGGER = 4;
	public const int ACTIONS = 50;
	public const int PUZZLE_PARTS = 10;
	public const int MINERALS_PER_WORLD = 256;
	private const long DAY_IN_SEC = 86400;

	public long money;
	public long diamonds;
	public long pills;
	public long wood;

	public ulong userExp;
	public int userLevel;

	public bool areAdsAvailable = true;

	public byte[] achievementList;
	public List<PlayerDiggerSettings> diggers = new List<PlayerDiggerSettings>();

	public bool[] unlockedActions = new bool[ACTIONS];
	public int[] actionLevels = new int[ACTIONS];
	public int[] boughtActions = new int[ACTIONS];
	public int[] usedActions = new int[ACTIONS];

	public byte[] rewardStates = new byte[RewardGUI.REWARD_NUMBER];
	public long lastRewardTime;
	public long[] freeRewardTimes = new long[0];

	public bool[][] puzzleParts = new bool[][] { new bool[PUZZLE_PARTS] };
	public List<int> passedLevels = new List<int>();

	public long foundMinerals;
	public long foundTreasures;
	public long[] mineralStats;

	public GameProgress()
	{
		achievementList = new byte[AchievementsUtils.WORLD_OFFSET];
		for (int i = 0; i < achievementList.Length; i++)
		{
			achievementList[i] = 1;
		}
		mineralStats = new long[MINERALS_PER_WORLD];
	}

	// user
	public int getUserLevel()
	{
		return userLevel;
	}

	/// <summary>
	/// userLevelExp holds the experience needed in all for each next level. Every level reached
	/// pays diamondsPerLevel and shows the new level.
	/// </summary>
	public void increaseUserExperience(int amount)
	{
		if (amount <= 0)
		{
			return;
		}
		userExp += (ulong)amount;
		while (userExp >= (ulong)TORVORO.data().getIArrayValue("userLevelExp", userLevel, (userLevel + 1) * 100))
		{
			userLevel++;
			diamonds += TORVORO.data().getInt("diamondsPerLevel", 0);
			NewLevelPanelUI.create().showWithLevel(userLevel + 1);
		}
	}

	// diggers
	public PlayerDiggerSettings getDigger(int diggerID)
	{
		if (diggerID < 0)
		{
			return null;
		}
		while (diggers.Count <= diggerID)
		{
			PlayerDiggerSettings digger = new PlayerDiggerSettings();
			digger.diggerID = diggers.Count;
			digger.isDiggerUnlocked = digger.diggerID == START_DIGGER;
			diggers.Add(digger);
		}
		return diggers[diggerID];
	}

	/// <summary>
	/// The digger of the world in play, null without one.
	/// </summary>
	public PlayerDiggerSettings getActiveDigger()
	{
		if (PlayerController.world() == null)
		{
			return null;
		}
		return getDigger(PlayerController.world().diggerSettingsId);
	}

	// actions
	public static int actionIndex(GameIds actionID)
	{
		int id = (int)actionID;
		return (id >= 200) ? id - 200 : id;
	}

	public bool isUnlockedAction(GameIds actionID)
	{
		int id = actionIndex(actionID);
		return id >= 0 && id < ACTIONS && unlockedActions[id];
	}

	public void unlockActions(GameIds actionID)
	{
		int id = actionIndex(actionID);
		if (id < 0 || id >= ACTIONS)
		{
			return;
		}
		unlockedActions[id] = true;
	}

	public int getActionLevelForId(GameIds actionID)
	{
		int id = actionIndex(actionID);
		if (id < 0 || id >= ACTIONS)
		{
			return 0;
		}
		return actionLevels[id];
	}

	/// <summary>
	/// actionsUpdateCost holds the diamonds for each next level, so its length is the last level.
	/// An action without data counts as maxed.
	/// </summary>
	public bool isMaxActionForId(GameIds actionID)
	{
		if (GameData.getActionFor(actionIndex(actionID)) == null)
		{
			return true;
		}
		int[] costs = TORVORO.data().getIArray("actionsUpdateCost");
		return costs == null || getActionLevelForId(actionID) >= costs.Length;
	}

	public long getActionUpdatePriceForId(GameIds actionID)
	{
		return TORVORO.data().getIArrayValue("actionsUpdateCost", getActionLevelForId(actionID), 0);
	}

	public void updateActionWithId(GameIds actionID)
	{
		if (!isUnlockedAction(actionID) || isMaxActionForId(actionID))
		{
			return;
		}
		actionLevels[actionIndex(actionID)]++;
	}

	// daily rewards: one slot a day, in order
	public RewardTypes getRewardsState(int slot)
	{
		if (slot < 0 || slot >= rewardStates.Length)
		{
			return RewardTypes.RewardNotAvailable;
		}
		return (RewardTypes)rewardStates[slot];
	}

	public void updateAllRewardStates()
	{
		int next = -1;
		for (int i = 0; i < rewardStates.Length; i++)
		{
			if (rewardStates[i] == (byte)RewardTypes.RewardAvailable)
			{
				return;
			}
			if (next == -1 && rewardStates[i] == (byte)RewardTypes.RewardNotAvailable)
			{
				next = i;
			}
		}
		if (next != -1 && getNeedTimeToNextReview() == 0)
		{
			rewardStates[next] = (byte)RewardTypes.RewardAvailable;
		}
	}

	public void claimReward(int slot)
	{
		if (slot < 0 || slot >= rewardStates.Length)
		{
			return;
		}
		rewardStates[slot] = (byte)RewardTypes.RewardClaimed;
		lastRewardTime = TORVOROUtils.getTimeInSeconds();
	}

	/// <summary>
	/// Seconds until the next slot opens, -1 while one is open or all are claimed.
	/// </summary>
	public long getNeedTimeToNextReview()
	{
		bool locked = false;
		for (int i = 0; i < rewardStates.Length; i++)
		{
			if (rewardStates[i] == (byte)RewardTypes.RewardAvailable)
			{
				return -1;
			}
			locked |= rewardStates[i] == (byte)RewardTypes.RewardNotAvailable;
		}
		if (!locked)
		{
			return -1;
		}
		return Math.Max(0, lastRewardTime + DAY_IN_SEC - TORVOROUtils.getTimeInSeconds());
	}

	/// <summary>
	/// Starts the calendar again with the next of the reward sets.
	/// </summary>
	public void clearAllRewardsAndStartAgain(int numberOfSets)
	{
		rewardStates = new byte[rewardStates.Length];
		TORVORO.conf().rewardListID = (numberOfSets > 0) ? (TORVORO.conf().rewardListID + 1) % numberOfSets : 0;
	}

	// free packs, each on its own cooldown (moneyPacksTimeInSec)
	public long getFreeRewardTimeToRewardsInSecFor(int packID)
	{
		if (packID < 0 || packID >= freeRewardTimes.Length || freeRewardTimes[packID] == 0)
		{
			return 0;
		}
		long readyAt = freeRewardTimes[packID] + TORVORO.data().getIArrayValue("moneyPacksTimeInSec", packID, (int)DAY_IN_SEC);
		return Math.Max(0, readyAt - TORVOROUtils.getTimeInSeconds());
	}

	public bool isFreeRewardAvailableFor(int packID)
	{
		return getFreeRewardTimeToRewardsInSecFor(packID) <= 0;
	}

	public void claimFreeRewardAndSetFor(int packID)
	{
		if (packID < 0)
		{
			return;
		}
		if (packID >= freeRewardTimes.Length)
		{
			Array.Resize(ref freeRewardTimes, packID + 1);
		}
		freeRewardTimes[packID] = TORVOROUtils.getTimeInSeconds();
	}

	// puzzle
	private bool[] puzzleFor(PuzzleAnimalType type)
	{
		int id = (int)type;
		return (id < puzzleParts.Length) ? puzzleParts[id] : new bool[0];
	}

	public bool isPuzzleAnimalPartUnlocked(int part, PuzzleAnimalType type)
	{
		bool[] parts = puzzleFor(type);
		return part >= 0 && part < parts.Length && parts[part];
	}

	public void unlockPuzzleAnimalPart(int part, PuzzleAnimalType type)
	{
		bool[] parts = puzzleFor(type);
		if (part >= 0 && part < parts.Length)
		{
			parts[part] = true;
		}
	}

	public int[] getLockedPuzzleForRandomizing(PuzzleAnimalType type)
	{
		bool[] parts = puzzleFor(type);
		List<int> locked = new List<int>();
		for (int i = 0; i < parts.Length; i++)
		{
			if (!parts[i])
			{
				locked.Add(i);
			}
		}
		return locked.ToArray();
	}

	public int getNumberOfPuzzleToUnlock(PuzzleAnimalType type)
	{
		return getLockedPuzzleForRandomizing(type).Length;
	}

	public bool isAvailablePuzzleToUnlock(PuzzleAnimalType type)
	{
		return getNumberOfPuzzleToUnlock(type) > 0;
	}

	// world parts
	public bool isLevelPassed(int worldPartID)
	{
		return passedLevels.Contains(worldPartID);
	}

	public void setLevelAsPassed(int worldPartID)
	{
		if (!passedLevels.Contains(worldPartID))
		{
			passedLevels.Add(worldPartID);
		}
	}

	// found
	public void updateMineralsNumber()
	{
		foundMinerals++;
	}

	public void updateTreasureNumber()
	{
		foundTreasures++;
	}
}
