/*
 * Turns game ids, levels and digger numbers into display strings. Most methods build a key from a
 * fixed prefix plus an integer and look it up with TORVOROLoc.Get. showUpdateDependsOn instead
 * reads a per-level value from the digger's DiggerData through GameData and adds a unit.
 * showUpdateDescriptionDependsOn joins a localized description with that value.
 * showIcoValueScriptText fills numbered placeholders in a localized template from config arrays
 * returned by TORVORO.data(). All methods are static and keep no state.
 */
using UnityEngine;

public class TextsUtils  {
    /// <summary>
    /// Returns the localized name of an action item from its id.
    /// </summary>
    public static string getActionName(int ID)
    {
        // Ids at or above RewardsDynamite's hash code (its numeric value if GameIds is int-backed)
        // are shifted down by it, so that id plus 3 and plain 3 both look up game_action_item_3.
        if (ID >= GameIds.RewardsDynamite.GetHashCode()) ID -= GameIds.RewardsDynamite.GetHashCode();
        return TORVOROLoc.Get("game_action_item_"+ID);
    }

    /// <summary>
    /// Returns the localized description of an action item, using the same offset rule as
    /// getActionName.
    /// </summary>
    public static string getActionDesc(int ID)
    {
        if (ID >= GameIds.RewardsDynamite.GetHashCode()) ID -= GameIds.RewardsDynamite.GetHashCode();
        return TORVOROLoc.Get("game_action_item_desc_" + ID);
    }

    /// <summary>
    /// Mineral names are keyed by world as well as mineral id, so one mineral id can read
    /// differently in each world.
    /// </summary>
    public static string getMineralName(int ID, int worldID)
    {
        return TORVOROLoc.Get("world_" + worldID + "_mineral_" + ID);
    }

    public static string getDiggerName(int ID)
    {
        return TORVOROLoc.Get("digger_name_"+ID);
    }

    public static string getGoalTitle(int ID)
    {
        return TORVOROLoc.Get("goal_name_"+ID);
    }

    public static string getUpgradeName(int ID)
    {
        return TORVOROLoc.Get("upgrade_name_" + ID);
    }

    public static string getUpgradeDesc(int ID)
    {
        return TORVOROLoc.Get("upgrade_description_" + ID);
    }

    /// <summary>
    /// Formats one digger upgrade's value at a level as short display text with a unit. It returns
    /// empty for a negative level or an update id not matched below.
    /// </summary>
    public static string showUpdateDependsOn(GameIds update, int level, int diggerID)
    {
        string desc = string.Empty;
        if (level < 0) 
            return desc;

        // The digger data is fetched before branching, so GC.digger must resolve diggerID for any
        // non-negative level, even when no branch matches.
        DiggerData dd = GC.digger(diggerID).getData();

        if (update == GameIds.Ico_Armor_Explosion)
        {
            // Each branch reads the level-th entry of one per-level DiggerData table through
            // GameData, then adds a unit or sign.
            desc = string.Empty + GameData.getInt(dd.level_armor_explosions, level) + "%";
        }
        else if (update == GameIds.Ico_Armor_Gas)
        {
            desc = string.Empty + GameData.getInt(dd.level_armor_gas, level) + "%";
        }
        else if (update == GameIds.Ico_Armor_Hit)
        {
            desc = string.Empty + GameData.getInt(dd.level_armor_hit, level) + "%";
        }
        else if (update == GameIds.Ico_Armor_Lawa)
        {
            desc = string.Empty + GameData.getInt(dd.level_armor_lawa, level) + "%";
        }
        else if (update == GameIds.Ico_Armor_Water)
        {
            desc = string.Empty + GameData.getInt(dd.level_armor_water, level) + "%";
        }
        else if (update == GameIds.Ico_Capacity_Items)
        {
            desc = string.Empty + GameData.getInt(dd.level_capacity_items, level);
        }
        else if (update == GameIds.Ico_Capacity_Minerals)
        {
            desc = string.Empty + GameData.getInt(dd.level_capacity_minerals, level);
        }
        else if (update == GameIds.Ico_Digging_Consumption)
        {
            // Consumption values come from PlayerController for the digger and level, not straight
            // from the table.
            int value = PlayerController.getDrillFieldConsumptionFor(GC.digger(diggerID), level);
            desc = string.Empty + value + " FLDS";
        }
        else if (update == GameIds.Ico_Digging_Power)
        {
            int value = GameData.getInt(dd.level_digging_power, level);
            // Integer division drops the remainder: a stored 157 shows as 15 HP.
            value = value / 10;
            desc = string.Empty + value + " HP";
        }
        else if (update == GameIds.Ico_Digging_Speed)
        {
            // The table value is turned into its reciprocal, so 4 shows as 0.25 S; a table value
            // of 0 gives infinity.
            float value = 1 / GameData.getFloat(dd.level_digging_speed, level);
            desc = string.Empty + value.ToString("0.00") + " S";
        }
        else if (update == GameIds.Ico_Engine_Consumption)
        {
            float value = PlayerController.getEngineConsumptionPerMinuteFor(GC.digger(diggerID), level);
            desc = string.Empty + value.ToString("0.0") + " MIN";
        }
        else if (update == GameIds.Ico_Engine_Drive_Speed)
        {
            // The value is scaled by 10 and truncated, so 1.57 shows as 15 KM/H.
            float value = GameData.getFloat(dd.level_engine_drive_speed, level) * 10; 
            desc = string.Empty +(int)value + " KM/H";
        }
        else if (update == GameIds.Ico_Engine_Fly_Speed)
        {
            float value = GameData.getFloat(dd.level_digging_speed, level) * 10;
            desc = string.Empty + (int)value + " KM/H";
        }
        else if (update == GameIds.Ico_Fuel_Max)
        {
            desc = string.Empty + GameData.getInt(dd.level_fuel, level);
        }
        else if (update == GameIds.Ico_Life_Max)
        {
            desc = string.Empty + GameData.getInt(dd.level_life, level);
        }
        else if (update == GameIds.Ico_Other_Refresh_Time)
        {
            int value = GameData.getInt(dd.level_other_refresh_time, level);
            desc = string.Empty + value + "%";
        }
        else if (update == GameIds.Ico_Better_Prices)
        {
            // The price reduction gets a leading minus, so 10 shows as -10%.
            desc = "-" + GameData.getInt(dd.level_lower_items_price, level) + "%";
        }
        else if (update == GameIds.Ico_Better_Mineral_Price)
        {
            // The mineral price bonus gets a leading plus, so 10 shows as +10%.
            desc = "+" + GameData.getInt(dd.level_better_mieral_price, level) + "%";
        }
        else if (update == GameIds.Ico_Regeneration)
        {
            desc = string.Empty + GameData.getFloat(dd.level_regeneration, level).ToString("0.0");
        }
        else if (update == GameIds.Ico_Map_Range)
        {
            desc = string.Empty + GameData.getInt(dd.level_map_range, level) + " FLDS";
        }
        else if (update == GameIds.Ico_GPS_Range)
        {
            desc = string.Empty + GameData.getInt(dd.level_gps_range, level) + " FLDS";
        }
        return desc;
    }

    /// <summary>
    /// Builds tooltip text for a few icon ids. The digger and upgrades templates have numbered |n|
    /// markers filled from config arrays, the two capacity ids return plain localized text, and any
    /// other id gives an empty string.
    /// </summary>
    public static string showIcoValueScriptText(GameIds update)
    {
        string desc = string.Empty;

        if (update == GameIds.Ico_Digger)
        {
            desc = TORVOROLoc.Get("tooltip_max_digger_level");

            // Placeholders |1| to |3| take entries 0 to 2 of diggerMaxLevelsPerStar, so the array
            // needs at least three entries.
            desc = desc.Replace("|1|", string.Empty + TORVORO.data().getIArrayValue("diggerMaxLevelsPerStar", 0));
            desc = desc.Replace("|2|", string.Empty + TORVORO.data().getIArrayValue("diggerMaxLevelsPerStar", 1));
            desc = desc.Replace("|3|", string.Empty + TORVORO.data().getIArrayValue("diggerMaxLevelsPerStar", 2));
        }
        else if (update == GameIds.Ico_Upgrades)
        {
            desc = TORVOROLoc.Get("tooltip_max_upgrades");
            // Placeholders |1| to |7| take entries 0 to 6 of diggerNeedUpgradeAfterUpdates, so
            // seven entries are read.
            desc = desc.Replace("|1|", string.Empty + TORVORO.data().getIArrayValue("diggerNeedUpgradeAfterUpdates", 0));
            desc = desc.Replace("|2|", string.Empty + TORVORO.data().getIArrayValue("diggerNeedUpgradeAfterUpdates", 1));
            desc = desc.Replace("|3|", string.Empty + TORVORO.data().getIArrayValue("diggerNeedUpgradeAfterUpdates", 2));
            desc = desc.Replace("|4|", string.Empty + TORVORO.data().getIArrayValue("diggerNeedUpgradeAfterUpdates", 3));
            desc = desc.Replace("|5|", string.Empty + TORVORO.data().getIArrayValue("diggerNeedUpgradeAfterUpdates", 4));
            desc = desc.Replace("|6|", string.Empty + TORVORO.data().getIArrayValue("diggerNeedUpgradeAfterUpdates", 5));
            desc = desc.Replace("|7|", string.Empty + TORVORO.data().getIArrayValue("diggerNeedUpgradeAfterUpdates", 6));
        }
        else if (update == GameIds.Ico_Capacity_Items)
        {
            desc = TORVOROLoc.Get("tooltip_capacity_items");
        }
        else if (update == GameIds.Ico_Capacity_Minerals)
        {
            desc = TORVOROLoc.Get("tooltip_capacity_minerals");
        }

        return desc;
    }

    public static string showGoalText(GoalData goalData)
    {
        // Goal type values are shifted down by 100 to form the key, so a type with value 105 reads
        // goal_desc_5.
        return TORVOROLoc.Get("goal_desc_" + (goalData.type.GetHashCode() - 100));
    }

    /// <summary>
    /// Combines an upgrade's description with its current formatted value; a negative level gives
    /// an empty string.
    /// </summary>
    public static string showUpdateDescriptionDependsOn(GameIds update, int level, int diggerID)
    {
        string desc = string.Empty;
        if (level < 0)
            return desc;

        // The description key uses the update's hash code directly, and two newlines then separate
        // it from the localized current-value line.
        desc = getUpgradeDesc(update.GetHashCode());
        desc += "\n\n" + TORVOROLoc.Get("global_text_current_value") + ": " + showUpdateDependsOn(update, level, diggerID);

        return desc;
    }

    public static string showActionTooltipText(GameIds update)
    {
        // Unlike getActionDesc, no RewardsDynamite offset is applied, so the key uses the update's
        // full hash code.
        return TORVOROLoc.Get("game_action_item_desc_" + update.GetHashCode());
    }
}
