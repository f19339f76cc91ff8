using UnityEngine;

/// <summary>
/// Boss state of a boss world: where the digger restarts by the cage (x, positive depth) and
/// whether the boss is dead.
/// </summary>
public class BossData
{
	public int diggerRestartX;
	public int diggerRestartY;
	public bool wasBossKilled;

	public Vector3 getDiggerRestartPosition()
	{
		return GameWorld.getRecountedFieldPos(diggerRestartX, diggerRestartY);
	}
}
