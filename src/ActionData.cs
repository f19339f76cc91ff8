using TORVOROInterfaces;

/// <summary>
/// One column of the ACTIONS table. type is the action's GameIds value, ID + 200.
/// </summary>
public class ActionData : TORVOROInterfaceData
{
	public GameIds type;

	public int ID
	{
		get { return getInt("actions_id", -1); }
	}

	public long actions_cost_in_game
	{
		get { return getInt("actions_cost_in_game", 0); }
	}

	public long actions_unlock_cost
	{
		get { return getInt("actions_unlock_cost", 0); }
	}

	public int actions_required_user_level_to_unlock
	{
		get { return getInt("actions_required_user_level_to_unlock", 0); }
	}

	/// <summary>
	/// Damage to a boss, one value per action level.
	/// </summary>
	public int[] actions_boss_hit
	{
		get { return getIArray("actions_boss_hit"); }
	}

	public int refreshTimeInMS
	{
		get { return getInt("refreshTimeInMS", 0); }
	}

	public long getTeleportCost()
	{
		return getInt("actions_teleport_cost", 0);
	}
}
