/*
 * Exposes one digger's configuration as typed read-only properties, each passing its own key
 * string to the inherited getInt, getIArray or getFArray lookups. Scalar properties give identity,
 * star count and unlock costs, and the array properties give one value per level of each stat.
 * isDiggerUpgradeAvailableFor reads the availableDiggerUpgrades flag array by index, and
 * getMaxNumberOfUpdates totals the steps held in the level arrays. Nothing is cached, so every
 * property read performs a new lookup.
 */
using TORVOROInterfaces;

public class DiggerData : TORVOROInterfaceData
{
    public DiggerData()
    {
    }

    public int ID
    {
        // Passes -1 as the second argument, where every other scalar property here passes 0.
        get { return getInt("digger_id", -1); }
    }

    public int digger_stars_number
    {
        get { return getInt("digger_stars_number", 0); }
    }

    /// <summary>
    /// Both unlock costs are read through getInt even though the properties are typed long.
    /// </summary>
    public long diggers_unlock_cost_diamonds
    {
        get { return getInt("diggers_unlock_cost_diamonds", 0); }
    }

    public long diggers_unlock_cost_coins
    {
        get { return getInt("diggers_unlock_cost_coins", 0); }
    }

    #region Level updates

    /// <summary>
    /// Each level property returns its whole array, and callers pick the entry for a level
    /// themselves.
    /// </summary>
    public int[] level_digging_consumption
    {
        get { return getIArray("level_digging_consumption"); }
    }

    public float[] level_digging_speed
    {
        get { return getFArray("level_digging_speed"); }
    }

    public int[] level_digging_power
    {
        get { return getIArray("level_digging_power"); }
    }

    /// <summary>
    /// This array and engine_consumption are not counted by getMaxNumberOfUpdates, unlike the
    /// level_ arrays.
    /// </summary>
    public int[] digging_consumption
    {
        get { return getIArray("digging_consumption"); }
    }
    public float[] level_engine_fly_speed
    {
        get { return getFArray("level_engine_fly_speed"); }
    }
    public float[] level_engine_drive_speed
    {
        get { return getFArray("level_engine_drive_speed"); }
    }

    public int[] level_engine_consumption
    {
        get { return getIArray("level_engine_consumption"); }
    }

    public int[] engine_consumption
    {
        get { return getIArray("engine_consumption"); }
    }

    public int[] level_armor_hit
    {
        get { return getIArray("level_armor_hit"); }
    }
    public int[] level_armor_explosions
    {
        get { return getIArray("level_armor_explosions"); }
    }
    public int[] level_armor_lawa
    {
        get { return getIArray("level_armor_lawa"); }
    }
    public int[] level_armor_gas
    {
        get { return getIArray("level_armor_gas"); }
    }
    public int[] level_armor_ice
    {
        get { return getIArray("level_armor_ice"); }
    }
    public int[] level_armor_water
    {
        get { return getIArray("level_armor_water"); }
    }
    public int[] level_life
    {
        get { return getIArray("level_life"); }
    }
    public int[] level_fuel
    {
        get { return getIArray("level_fuel"); }
    }
    public int[] level_other_refresh_time
    {
        get { return getIArray("level_other_refresh_time"); }
    }
    public int[] level_better_mieral_price
    {
        get { return getIArray("level_better_mieral_price"); }
    }
    public int[] level_lower_items_price
    {
        get { return getIArray("level_lower_items_price"); }
    }
    public float[] level_regeneration
    {
        get { return getFArray("level_regeneration"); }
    }

    public int[] level_map_range
    {
        get { return getIArray("level_map_range"); }
    }
    public int[] level_gps_range
    {
        get { return getIArray("level_gps_range"); }
    }

    public int[] level_capacity_minerals
    {
        get { return getIArray("level_capacity_minerals"); }
    }
    public int[] level_capacity_items
    {
        get { return getIArray("level_capacity_items"); }
    }

    #endregion

     

    /// <summary>
    /// Holds one flag per upgrade index, and isDiggerUpgradeAvailableFor treats only the value 1 as
    /// "available".
    /// </summary>
    public int[] availableDiggerUpgrades
    {
        get { return getIArray("availableDiggerUpgrades"); }
    }

    /// <summary>
    /// Это свойство сообщает о том можно ли улучшать соответствующий апгрейд
    /// </summary>
    /// <param name="updateID">ID интересующего апгрейда</param>
    /// <returns>Истину если улучшать можно</returns>
    public bool isDiggerUpgradeAvailableFor(int updateID)
    {
        // A missing array or an index outside its bounds returns false instead of throwing; the
        // getter runs a new lookup on each of these reads.
        if (availableDiggerUpgrades == null || updateID < 0 || updateID >= availableDiggerUpgrades.Length)
        {
            return false;
        }

        // Only an exact 1 counts: with [1,0,2], index 0 is true, while indexes 1 and 2 are false.
        if (availableDiggerUpgrades[updateID] == 1)
        {
            return true;
        }

        return false;
    }

    public int getStars()
    {
        // The stored star number is shifted by one, so a stored 0 reports 1 star and a stored 2
        // reports 3.
        return digger_stars_number + 1;
    }

    public int getMaxNumberOfUpdates()
    {
        // Adds Length − 1 for each of the 22 level arrays, so 22 arrays of 5 entries give 22 × 4 =
        // 88. There is no null check here, so every array must be present, and an empty array
        // takes 1 off the total.
        int result = 0;
        result += level_digging_consumption.Length - 1;
        result += level_digging_speed.Length - 1;
        result += level_digging_power.Length - 1;
        result += level_engine_fly_speed.Length - 1;
        result += level_engine_drive_speed.Length - 1;
        result += level_engine_consumption.Length - 1;
        result += level_armor_hit.Length - 1;
        result += level_armor_explosions.Length - 1;
        result += level_armor_lawa.Length - 1;
        result += level_armor_gas.Length - 1;
        result += level_armor_ice.Length - 1;
        result += level_armor_water.Length - 1;
        result += level_life.Length - 1;
        result += level_fuel.Length - 1;
        result += level_other_refresh_time.Length - 1;
        result += level_better_mieral_price.Length - 1;
        result += level_lower_items_price.Length - 1;
        result += level_regeneration.Length - 1;
        result += level_map_range.Length - 1;
        result += level_gps_range.Length - 1;
        result += level_capacity_minerals.Length - 1;
        result += level_capacity_items.Length - 1;
        return result;
    }
}
