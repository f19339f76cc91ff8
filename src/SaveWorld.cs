using UnityEngine;

/// <summary>
/// Saved state of the world in play. The map is stored row by row, index = depth * xSize + x.
/// Bases take slots 0 to 4 of baseBuildings (base 0 on the surface, built from the start) and
/// teleports the slots after them, built ones first.
/// </summary>
public class SaveWorld
{
	public const int BASES = 5;
	public const int TELEPORTS = 12;

	public byte world;
	public byte worldPart;
	public byte mapWorldType;
	public byte diggerSettingsId;

	public int xSize;
	public int ySize;
	public byte[] worldArray;

	public float diggerPosX;
	public float diggerPosY;
	public float activeLife;
	public float activeFuel;

	public short[] activeBackpackMinerals;
	public short[] activeBackpackActions;
	public byte[] activeUserChoosedActions;
	public ushort[] activeShieldsOrAura;

	public BuildData[] baseBuildings;
	public uint[] goals;
	public BossData boss;
	public CompasType compasType;
	public bool finishWorldPanelWasShown;

	/// <summary>
	/// Life and fuel start above any maximum; the game clamps them to the digger's maxima.
	/// </summary>
	public void restartData()
	{
		activeLife = float.MaxValue;
		activeFuel = float.MaxValue;
		activeBackpackMinerals = new short[31];
		activeBackpackActions = new short[50];
		activeUserChoosedActions = new byte[] { 255, 255, 255, 255 };
		activeShieldsOrAura = new ushort[50];
		goals = new uint[15];
		boss = new BossData();
		compasType = CompasType.compasNone;
		finishWorldPanelWasShown = false;
		baseBuildings = new BuildData[BASES + TELEPORTS];
		for (int i = 0; i < baseBuildings.Length; i++)
		{
			baseBuildings[i] = new BuildData();
			baseBuildings[i].isTeleport = i >= BASES;
		}
		baseBuildings[0].isBuild = true;
	}

	/// <summary>
	/// Base 0 lies on the surface and the digger starts there; bases 1 to 4 lie a fifth of the
	/// depth apart, give or take 20 rows.
	/// </summary>
	public void randomBases()
	{
		int step = ySize / BASES;
		for (int i = 0; i < BASES; i++)
		{
			baseBuildings[i].baseTeleportX = Random.Range(5, xSize - 5);
			baseBuildings[i].baseTeleportY = i == 0 ? 0 : i * step + Random.Range(-20, 21);
		}
		Vector2 start = baseBuildings[0].getWorldPosition();
		diggerPosX = start.x;
		diggerPosY = start.y;
	}

	public BuildData[] getBases()
	{
		return baseBuildings;
	}

	public int getNumberOfBuildedTeleports()
	{
		int builtTeleports = 0;
		for (int i = BASES; i < baseBuildings.Length; i++)
		{
			if (baseBuildings[i].isBuild)
			{
				builtTeleports++;
			}
		}
		return builtTeleports;
	}

	/// <summary>
	/// Drops teleports whose cell no longer holds a teleport, keeps the built ones first and tells
	/// whether a teleport slot is free.
	/// </summary>
	public bool checkIfWeCanBuildTeleport()
	{
		int next = BASES;
		for (int i = BASES; i < baseBuildings.Length; i++)
		{
			BuildData bd = baseBuildings[i];
			int pos = bd.baseTeleportY * xSize + bd.baseTeleportX;
			if (!bd.isBuild || pos < 0 || pos >= worldArray.Length || worldArray[pos] != (byte)MineralType.MineralTeleport)
			{
				bd.isBuild = false;
				continue;
			}
			baseBuildings[i] = baseBuildings[next];
			baseBuildings[next++] = bd;
		}
		return next < baseBuildings.Length;
	}

	public bool buildTeleportIfCan(int x, int y)
	{
		for (int i = BASES; i < baseBuildings.Length; i++)
		{
			if (!baseBuildings[i].isBuild)
			{
				baseBuildings[i].baseTeleportX = x;
				baseBuildings[i].baseTeleportY = y;
				baseBuildings[i].isBuild = true;
				return true;
			}
		}
		return false;
	}

	public long getGoalValueFor(int goalID)
	{
		if (goalID < 0 || goalID >= goals.Length)
		{
			return 0;
		}
		return goals[goalID];
	}

	public void setGoalFor(uint newValue, int goalID)
	{
		goals[goalID] = newValue;
	}

	public void upgradeGoalFor(uint toAdd, int goalID)
	{
		goals[goalID] += toAdd;
	}

	public bool isBossWorld()
	{
		WorldData wd = GameData.getWorldPartFor(worldPart);
		if (wd == null)
		{
			return false;
		}
		for (int i = 0; i < wd.availableGoals.Length; i++)
		{
			if (wd.availableGoals[i].type == GameIds.Goal_Beat_Boss)
			{
				return true;
			}
		}
		return false;
	}

	public void createBossData(int restartX, int restartY)
	{
		boss = new BossData();
		boss.diggerRestartX = restartX;
		boss.diggerRestartY = restartY;
	}

	public BossData getBossData()
	{
		return boss;
	}
}
