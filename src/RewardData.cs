/*
 * Exposes one reward entry as properties, each read by its key with 0 as the second argument.
 */
using TORVOROInterfaces;

public class RewardData : TORVOROInterfaceData
{
    public RewardData()
    {
    }

    public int day
    {
        get { return getInt("day", 0); }
    }

    public int rewards_type
    {
        get { return getInt("rewards_type", 0); }
    }

    public long rewards_value
    {
        get { return getInt("rewards_value", 0); }
    }
}
