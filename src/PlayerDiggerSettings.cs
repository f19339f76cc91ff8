/// <summary>
/// The player's progress with one digger: unlocked or not, its level and the level of each of its
/// upgrades, indexed by the upgrade GameIds (0 to NumberOfDiggersUpdates - 1). Levels are
/// zero-based; limits and costs come from the digger's data and TORVORO.data().
/// </summary>
public class PlayerDiggerSettings
{
	public int diggerID;
	public bool isDiggerUnlocked;
	public int level;
	public int[] upgradeLevels = new int[GameData.NumberOfDiggersUpdates];

	public DiggerData getData()
	{
		return GameData.getDiggerFor(diggerID);
	}

	public bool isUnlocked()
	{
		return isDiggerUnlocked;
	}

	public void unlock()
	{
		isDiggerUnlocked = true;
	}

	public void lockDigger()
	{
		isDiggerUnlocked = false;
	}

	public int getCurrentLevel()
	{
		return level;
	}

	/// <summary>
	/// The number of digger levels depends on the digger's stars.
	/// </summary>
	public bool isMaxDiggerLevel()
	{
		DiggerData data = getData();
		int stars = (data == null) ? 0 : data.digger_stars_number;
		return level + 1 >= TORVORO.data().getIArrayValue("diggerMaxLevelsPerStar", stars, 1);
	}

	public bool canWeUpdateDiggerToTheNewLevel()
	{
		return !isMaxDiggerLevel();
	}

	/// <summary>
	/// A new digger level is offered once every upgrade the current level allows is bought.
	/// </summary>
	public bool canShowUpdateDiggerButton()
	{
		return canWeUpdateDiggerToTheNewLevel() && getCurrentUpgrades() >= getCurrentMaxUpgrades();
	}

	public void upgradeDiggerLevel()
	{
		if (!canWeUpdateDiggerToTheNewLevel())
		{
			return;
		}
		level++;
	}

	public int getLevelFor(GameIds upgradeID)
	{
		int id = (int)upgradeID;
		if (id < 0 || id >= upgradeLevels.Length)
		{
			return 0;
		}
		return upgradeLevels[id];
	}

	public int getMaxLevelFor(GameIds upgradeID)
	{
		DiggerData data = getData();
		if (data == null)
		{
			return 0;
		}
		return GUtils.getMaxCountForUpgrade(upgradeID, data);
	}

	public bool isMaxUpgradeLevelFor(GameIds upgradeID)
	{
		return getLevelFor(upgradeID) >= getMaxLevelFor(upgradeID) - 1;
	}

	/// <summary>
	/// Refused at the upgrade's last level, above the cap of the digger level, or when the digger
	/// level allows no more upgrades. Payment is the caller's.
	/// </summary>
	public void upgradeLevelFor(GameIds upgradeID)
	{
		if (isMaxUpgradeLevelFor(upgradeID) || !canUserUpgrade())
		{
			return;
		}
		if (getLevelFor(upgradeID) >= TORVORO.data().getIArrayValue("maxLevelOfUpdateDependsOnDiggerLevel", level, 99))
		{
			return;
		}
		upgradeLevels[(int)upgradeID]++;
	}

	public int getCurrentUpgrades()
	{
		int sum = 0;
		for (int i = 0; i < upgradeLevels.Length; i++)
		{
			sum += upgradeLevels[i];
		}
		return sum;
	}

	/// <summary>
	/// The upgrades the current digger level allows in all, at most every upgrade the digger has.
	/// </summary>
	public int getCurrentMaxUpgrades()
	{
		int max = getMaxUpgrades();
		int allowed = TORVORO.data().getIArrayValue("diggerNeedUpgradeAfterUpdates", level, max);
		return (allowed < max) ? allowed : max;
	}

	public int getMaxUpgrades()
	{
		DiggerData data = getData();
		if (data == null)
		{
			return 0;
		}
		return data.getMaxNumberOfUpdates();
	}

	public bool canUserUpgrade()
	{
		return isDiggerUnlocked && getCurrentUpgrades() < getCurrentMaxUpgrades();
	}

	/// <summary>
	/// The price of the next upgrade grows with the upgrades already bought.
	/// </summary>
	public long getCostForUpdate()
	{
		return GameData.getInt(TORVORO.data().getIArray("diggerUpgradeMoneyCost"), getCurrentUpgrades());
	}

	public long getDiamondsForUpdate()
	{
		return GameData.getInt(TORVORO.data().getIArray("diggerUpgradeDiamondCost"), getCurrentUpgrades());
	}
}
