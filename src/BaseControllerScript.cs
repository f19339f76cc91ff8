/*
 * Turns a position into a field column and a depth using the map or world box size. It then picks
 * the base, among the first SaveWorld.BASES entries of baseBuildings, whose teleport depth is
 * closest, moves both base objects there and shows the built or the unbuilt one. Outside the map
 * it also records that base as active when the position is in reach, updates the base buttons, or
 * checks the later entries as teleports at the exact cell. goBuildBase acts only on the base
 * updateBaseData last marked active. The static getNearest helpers search built entries by
 * straight-line distance.
 */
using UnityEngine;

/// <summary>
/// Places the base building nearest in depth to the followed position. In the game it also offers
/// to enter the built base, to build the unbuilt one or to use the teleport the digger stands on.
/// </summary>
public class BaseControllerScript : MonoBehaviour
{
	public GameObject buildedBase;
	public GameObject notBuildedBase;

	/// <summary>
	/// -1 means no base is in reach. It is set by updateBaseData and read by goBuildBase.
	/// </summary>
	private int activeBase = -1;

	public void updateBaseData(Vector3 position, float posY, bool isMap)
	{
		SaveWorld world = PlayerController.world();
		Vector2 box = isMap ? (Vector2)GC.mapBoxSize : (Vector2)GC.worldBoxSize;
		int fieldX = (int)(position.x / box.x);
		// Depth counts downward from 0. With box.y = 1 and posY = -3.2, (-3.2 - 0.5) / 1 = -3.7,
		// the int cast truncates that to -3, and negating gives depth 3.
		int depth = -(int)((posY - box.y * 0.5f) / box.y);

		int nearest = 0;
		// The comparison is strict, so on equal distances the lower index wins.
		for (int i = 1; i < SaveWorld.BASES; i++)
		{
			if (Mathf.Abs(world.baseBuildings[i].baseTeleportY - depth) < Mathf.Abs(world.baseBuildings[nearest].baseTeleportY - depth))
			{
				nearest = i;
			}
		}
		BuildData bd = world.baseBuildings[nearest];
		Vector3 basePos = new Vector3(bd.baseTeleportX * box.x, -bd.baseTeleportY * box.y, transform.position.z);
		buildedBase.transform.position = basePos;
		notBuildedBase.transform.position = basePos;
		buildedBase.SetActive(bd.isBuild);
		notBuildedBase.SetActive(!bd.isBuild);
		// The map only places the base sprites; it has no buttons or active base.
		if (isMap)
		{
			return;
		}

		activeBase = -1;
		// In reach means the same depth and fieldX from baseTeleportX - 2 to baseTeleportX + 1.
		// For example, teleport X 10 gives columns 8 to 11.
		if (depth == bd.baseTeleportY && fieldX >= bd.baseTeleportX - 2 && fieldX <= bd.baseTeleportX + 1)
		{
			activeBase = nearest;
			UIController.updateVisibilityForBaseButtons(!bd.isBuild, bd.isBuild);
			InGameController.getPlayer().updateIfIsInsideBase(bd.isBuild);
			return;
		}
		// Entries from SaveWorld.BASES onward are treated as teleports. They count only when built
		// and when the position is on their exact cell.
		for (int i = SaveWorld.BASES; i < world.baseBuildings.Length; i++)
		{
			BuildData tele = world.baseBuildings[i];
			if (tele.isBuild && tele.baseTeleportX == fieldX && tele.baseTeleportY == depth)
			{
				UIController.updateVisibilityForTeleport(true);
				return;
			}
		}
		UIController.updateVisibilityForBaseButtons(false, false);
	}

	public void goInsideBase()
	{
		UIController.getUI().pauseGame();
		UIController.getUI().openShop().setDelegate(delegate
		{
			UIController.getUI().resumeGame();
		});
	}

	/// <summary>
	/// The dialog only confirms; the cost is paid and the base marked built here.
	/// </summary>
	public void goBuildBase()
	{
		if (activeBase < 0)
		{
			return;
		}
		BuildData bd = PlayerController.world().baseBuildings[activeBase];
		UIController.getUI().pauseGame();
		// Only the OK button charges the cost and marks the base built. Any other button just
		// resumes the game.
		UIController.getUI().openBuildBase().setDelegate(delegate (int dialogId, TORVORODialogButtonType dialog)
		{
			if (dialog == TORVORODialogButtonType.DialogOK)
			{
				TypeValueData[] cost = GameData.getWorldPartFor(PlayerController.world().worldPart).baseBuildCost;
				// Each cost entry is subtracted through GUtils.changeValueFor. A null cost table
				// subtracts nothing.
				for (int i = 0; cost != null && i < cost.Length; i++)
				{
					GUtils.changeValueFor(cost[i].type, -cost[i].needValue);
				}
				bd.isBuild = true;
			}
			UIController.getUI().resumeGame();
		});
	}

	public Vector3 getNearestBase(Vector3 position)
	{
		return getNearest(position, SaveWorld.BASES);
	}

	public static Vector3 getNearestBaseOrTeleport(Vector3 position)
	{
		return getNearest(position, PlayerController.world().baseBuildings.Length);
	}

	private static Vector3 getNearest(Vector3 position, int count)
	{
		BuildData[] builds = PlayerController.world().baseBuildings;
		// Entry 0 is the starting candidate whether or not it is built, so at least one position
		// is always returned. The later entries count only when built. Position is converted to
		// Vector2, so z is ignored in the distances.
		Vector2 best = builds[0].getWorldPosition();
		for (int i = 1; i < count; i++)
		{
			if (!builds[i].isBuild)
			{
				continue;
			}
			Vector2 pos = builds[i].getWorldPosition();
			if (Vector2.Distance(position, pos) < Vector2.Distance(position, best))
			{
				best = pos;
			}
		}
		return best;
	}
}
