using UnityEngine;

/// <summary>
/// The shared catalogue with the diggers, the upgrade icons and the minerals and treasures shown
/// outside the mining scene. Treasure types start at 31.
/// </summary>
public class FactorySprite : GlobalSprites
{
	public Sprite[] diggers;
	public Sprite[] worldMinerals;
	public Sprite[] worldTreasures;

	public static new FactorySprite factory()
	{
		return fac as FactorySprite;
	}

	public Sprite getDigger(int diggerID)
	{
		return checkAndReturn(diggers, diggerID);
	}

	public Sprite getUpgrade(int upgradeID)
	{
		return getSprite(upgradeID);
	}

	public Sprite getMineralSprite(bool isMineral, int mineralType, int worldID)
	{
		if (isMineral)
			return checkAndReturn(worldMinerals, mineralType);

		return checkAndReturn(worldTreasures, mineralType - (int)MineralType.Mineral_Treasure_0);
	}
}
