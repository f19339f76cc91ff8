using UnityEngine;

/// <summary>
/// A base or teleport of a world in play, at field x and positive depth y.
/// </summary>
public class BuildData
{
	public int baseTeleportX;
	public int baseTeleportY;
	public bool isBuild;
	public bool isTeleport;

	public Vector2 getWorldPosition()
	{
		return new Vector2(baseTeleportX * GC.worldBoxSize.x + GC.worldBoxSize.x * 0.5f, -baseTeleportY * GC.worldBoxSize.y);
	}
}
