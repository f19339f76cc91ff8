/*
 * Holds the player's run state for one saved world and turns digger upgrade levels into the
 * numbers gameplay uses: life and fuel limits, drill time and power, fuel burned per drill,
 * flight, drive or idle step, armor-reduced damage and action refresh times. A lazily created
 * static instance is reached through get(), and world() hands out its SaveWorld, which is null
 * until load() or newGame() fills it and again after clearWorld(); most methods read and write
 * that object's life, fuel, backpack, aura and goal arrays directly. Upgrade-derived values are
 * cached in fields that start at -1 and are filled on first use or by updateDiggerSettings(). Goal
 * progress runs through a 15-slot delegate table that load() and newGame() rebuild, and save()
 * throttles writes and hands serialized bytes to a worker thread under the same file lock that
 * load() takes.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerController
{
    /// <summary>
    /// Shared instance created on the first call to get(); every static helper below goes through
    /// it.
    /// </summary>
    private static PlayerController instance = null;
    /// <summary>
    /// Set from TORVOROUtils.getTimeInSeconds() at the start of every save() call, including calls
    /// that the throttle in canSave() later skips.
    /// </summary>
    public long lastSaveTimeInSeconds = 0;

    private SaveWorld activeWorld;
    /// <summary>
    /// Slot i holds the handler for the goal type at offset i from Goal_Dig_Deep; a null slot means
    /// the current world part has no such goal, and the callUpdate methods then do nothing.
    /// </summary>
    private OnGoalUpdateDelegate[] goalList = new OnGoalUpdateDelegate[15];
    /// <summary>
    /// One-shot flag raised when an aura goes from inactive to active or all auras are cleared;
    /// isNeedUpdateAuraAndSetAsFalse() reads and lowers it.
    /// </summary>
    private bool needUpdateAura = false;

    /// <summary>
    /// A negative value means "not computed yet"; getMaxLife() and getMaxFuel() fill these lazily
    /// and updateDiggerSettings() refreshes them after an upgrade.
    /// </summary>
    private float maxLife = -1;
    private float maxFuel = -1;

    /// <summary>
    /// Drill cache filled as a group by recountDrillConsumptionAfterUpdate(); each getter checks
    /// only its own field for the -1 marker before recounting.
    /// </summary>
    private float fastDrillConsumptionFuel = -1;
    private long drillPower = -1;
    private float drillTime = -1;

    /// <summary>
    /// Speed caches treat any value not above zero as empty, so a table entry of 0 is looked up
    /// again on each call.
    /// </summary>
    private float savedMaxDriveSpeed = -1;
    private float savedMaxFlySpeed = -1;

    /// <summary>
    /// Per-call fuel costs filled by recountEngineConsumptionAfterUpdate(); fly and drive always
    /// receive the same value.
    /// </summary>
    private float idleEngineConsumption = -1;
    private float flyEngineConsumption = -1;
    private float driveEngineConsumption = -1;

    // constructors
    public PlayerController()
    {
    }

    /// <summary>
    /// Drops the world and the goal table; world() returns null afterwards, and
    /// initAndAddGoalDelegates() must run again before any callUpdate method indexes goalList.
    /// </summary>
    public void clearWorld()
    {
        activeWorld = null;
        goalList = null;
    }

    // common
    public void updateMoney(long toAdd)
    {
        // Coins change even while the game is paused; only the floating text below depends on the
        // time scale.
        GUtils.changeValueFor(GameIds.Ico_Coins, toAdd);

        if (Time.timeScale > 0)
        {
            // With Time.timeScale at 0, as during the puzzle dialog in unlockNewPuzzleItem(), no
            // floating text is shown.
            ConsoleUtils.onPlayText("" + toAdd, Color.white);
        }
    }

    public float getCountedDigTime(int deep, bool isGoldenDig)
    {
        if (isGoldenDig)
        {
            return 3.0f; // 3 sec for golden dig
        }
        else
        {
            // Depth is passed as a negative number; it is made positive and each world part adds
            // 1000. Example: deep -350 in part 1 gives 1350; with power 1000 the excess is 350, so
            // 3.5 * 0.1 = 0.35 is taken from a drill time of 2.0, leaving 1.65.
            float toReturn = getDrillTime();
            long power = getDrillPower();
            deep *= -1;
            deep += (1000 * world().worldPart);
            if (power >= deep)
            {
                // all good
            }
            else
            {
                float toCount = (deep - power) / 100.0f;
                toReturn -= (toCount * 0.1f);
                // The result never drops below 0.5 seconds, however far the depth exceeds the
                // drill power.
                if (toReturn < 0.5f)
                {
                    toReturn = 0.5f;
                }
            }
            return toReturn;
        }
    }

    public void restartLifeAndFuelAfterDeath(bool withMinus)
    {
        // Life and fuel are refilled to the upgrade maximum on both paths; only the penalty steps
        // below depend on withMinus.
        world().activeLife = getMaxLife();
        world().activeFuel = getMaxFuel();

        if (!withMinus)
        {
            return;
        }

        // The penalty empties auras, mineral counts and action counts before touching money.
        clearAllAura();
        clearAllMineralsFromBackpack();
        clearAllActionsFromBackpack();

        // Negative balances are left alone, so no penalty pushes debt further.
        if (GC.game().money < 0)
        {
            return;
        }

        // Ten percent is taken and truncated by the long cast. Example: 2505 coins give 250.5, so
        // updateMoney(-250) runs.
        float toMinus = GC.game().money * 0.1f;
        updateMoney(-(long)toMinus);
    }

    public bool playerLostLifes(float lostLifes)
    {
        // Losses under one point return false at once, with no hit sound and no floating text.
        if (lostLifes < 1)
        {
            return false;
        }

        FactorySound.factory().playDiggerHit();

        // The fractional part is dropped before subtracting, so a loss of 2.7 removes 2 points.
        int i_lostLifes = (int)lostLifes;

        // Life above the current maximum, for example after an upgrade lowered it, is clamped
        // before the loss is shown and applied.
        if (world().activeLife > getMaxLife())
        {
            world().activeLife = getMaxLife();
        }

        // 999999 is treated as a special loss: the text shows the whole current life instead of
        // the number passed in.
        if (lostLifes != 999999)
        {
            if (lostLifes > getMaxLife())
            {
                ConsoleUtils.onPlayText("-" + ((int)getMaxLife()), Color.white);
            }
            else
            {
                ConsoleUtils.onPlayText("-" + i_lostLifes, Color.white);
            }
        }
        else
        {
            ConsoleUtils.onPlayText("-" + ((int)world().activeLife), Color.white);
        }

        world().activeLife -= i_lostLifes;

        // Death is reported only when life goes below zero. Example: life 10 and a loss of 10
        // leaves 0 and returns false; a loss of 11 gives -1, which is clamped to 0 and returns
        // true.
        if (world().activeLife < 0)
        {
            world().activeLife = 0;
            return true;
        }
        else
        {
            return false;
        }
    }

    public void playerAddScore(float lostFuel)
    {

    }

    public bool playerAddMineral(long mineralId)
    {
        // Capacity is the sum of all mineral counts, so any mineral kind fills the shared backpack
        // limit.
        long currentMinerals = getCurrentMineralCapacity();
        if (currentMinerals >= getMaxMineralCapacity())
        {
            ConsoleUtils.onPlayText(TORVOROLoc.Get("console_backpack_is_full"), Color.yellow);
            return false;
        }

        // An id past the backpack array returns false without sound or animation, the same result
        // as a full backpack but with no message.
        if (mineralId >= world().activeBackpackMinerals.Length)
        {
            return false;
        }

        world().activeBackpackMinerals[mineralId]++;

        FactorySound.factory().playTakeMineral();
        ConsoleUtils.onPlayMineralFoundAnim(mineralId);

        return true;
    }

    public long playerAddSpecial(MineralType mineralId)
    {
        FactorySound.factory().playTakeMineral();

        // Treasure ids from 0 to 14 pay coins at the world's mineral cost and return that amount;
        // the special treasures 1 to 3 each add one unit of diamonds, pills or wood and return 1.
        if (mineralId >= MineralType.Mineral_Treasure_0 && mineralId <= MineralType.Mineral_Treasure_14)
        {
            ConsoleUtils.onPlayTreasureFoundAnim(mineralId);
            long val = GameData.getMineralCostFor(world().world, (byte)mineralId);
            GUtils.changeValueFor(GameIds.Ico_Coins, val);
            return val;
        }
        else if (mineralId == MineralType.Mineral_Special_Treasure_1)
        {
            ConsoleUtils.onPlaySpecialFoundAnim((byte)mineralId);
            GUtils.changeValueFor(GameIds.Ico_Diamonds, 1);
            return 1;
        }
        else if (mineralId == MineralType.Mineral_Special_Treasure_2)
        {
            ConsoleUtils.onPlaySpecialFoundAnim((byte)mineralId);
            GUtils.changeValueFor(GameIds.Ico_Pills, 1);
            return 1;
        }
        else if (mineralId == MineralType.Mineral_Special_Treasure_3)
        {
            ConsoleUtils.onPlaySpecialFoundAnim((byte)mineralId);
            GUtils.changeValueFor(GameIds.Ico_Wood, 1);
            return 1;
        }
        else if (mineralId == MineralType.Mineral_Special_Treasure_4)
        {

        }
        else if (mineralId == MineralType.Mineral_Special_Treasure_5)
        {

        }
        else if (mineralId == MineralType.Mineral_Special_Treasure_6)
        {
            // This case returns 1 without changing any value; cases 4 and 5 and all other ids fall
            // through to 0, after the pickup sound has already played.
            return 1;
        }

        return 0;
    }

    public void unlockNewPuzzleItem(RunOnThreadFinish endDelegate)
    {
        // Random.Range with integer bounds excludes the upper bound, so any index of the locked
        // list can be picked.
        int[] all = GC.game().getLockedPuzzleForRandomizing(PuzzleAnimalType.PuzzleMamut);
        int toUnlock = all[UnityEngine.Random.Range(0, all.Length)];
        GC.game().unlockPuzzleAnimalPart(toUnlock, PuzzleAnimalType.PuzzleMamut);

        // The game is paused and input reset while the dialog is open; the dialog callback
        // restores time scale 1, grants the configured diamonds and experience (0 when the key is
        // missing), and only then calls endDelegate.
        Time.timeScale = 0;
        FoundPuzzleItemUI foundPuzzle = FoundPuzzleItemUI.createFoundPuzzle();

        // on special found
        DiggerInputManager.input().reset();
        foundPuzzle.showAsUnlockNewPuzzle().setDelegate(delegate (int dialogId, TORVORODialogButtonType dialog)
        {
            Time.timeScale = 1;
            GUtils.changeValueFor(GameIds.Ico_Diamonds, TORVORO.data().getInt("diamondsPerFoundPuzzleItem", 0));
            GUtils.changeValueFor(GameIds.Ico_Exp, TORVORO.data().getInt("expPerFoundPuzzleItem", 0));
            endDelegate();
        });
    }

    // Actions
    public int getActionNumberForId(GameIds actionType)
    {
        if (world() == null)
        {
            return 0;
        }
        // if ads fix action type number
        if ((int)actionType >= 200)
        {
            // Ids from 200 upward are mapped back to the backpack index by subtracting 200.
            // Example: 203 reads slot 3.
            actionType = actionType - 200;
        }

        return world().activeBackpackActions[(int)actionType];
    }

    public int addActionNumberForId(GameIds actionType, short toAdd = 1)
    {
        if (world() == null)
        {
            return 0;
        }
        // Bought-action stats are recorded only for single additions, and before the bounds check,
        // so an out-of-range id is still counted.
        if (toAdd == 1)
        {
            GC.updateBoughtActionsStatsFor(actionType);
        }

        // if ads fix action type number
        if ((int)actionType >= 200)
        {
            actionType = actionType - 200;
        }

        // not it correct to update bags num
        if (world().activeBackpackActions.Length <= (int)actionType)
        {
            return 0;
        }

        world().activeBackpackActions[(int)actionType] += toAdd;
        return world().activeBackpackActions[(int)actionType];
    }

    public void useActionForId(GameIds actionType)
    {
        if (world() == null)
        {
            return;
        }
        // Used-action stats receive the id as passed, before the 200 offset is removed.
        GC.updateUsedActionsStatsFor(actionType);

        // not it correct to update bags num
        GameIds tempOrigActionType = actionType;
        if ((int)actionType >= 200)
        {
            actionType = actionType - 200;
        }

        world().activeBackpackActions[(int)actionType]--;
        ConsoleUtils.onPlayText(TORVOROLoc.Get("console_used_action_item_" + (int)actionType), Color.blue);

        // The original id is compared here because actionType has already lost its 200 offset; in
        // boss mode dynamite, bomb and mega bomb also trigger the player's boss bombs.
        if (tempOrigActionType == GameIds.ActionDynamite ||
            tempOrigActionType == GameIds.ActionBomb ||
            tempOrigActionType == GameIds.ActionMegaBomb)
        {
            // boss controller
            if (BossCageController.isBossMode())
            {
                InGameController.getPlayer().playBossBombs();
            }
        }
    }

    public void clearAllActions()
    {
        if (world() == null)
        {
            return;
        }
        int c = world().activeBackpackActions.Length;
        for (int i = 0; i < c; i++)
        {
            world().activeBackpackActions[i] = 0;
        }
    }

    public int getCurrentActionCapacity()
    {
        if (world() == null)
        {
            return 0;
        }
        int val = 0;
        // Indexes are below 200, so getActionNumberForId reads them unchanged and the total is the
        // sum of every action count.
        for (int i = 0; i < world().activeBackpackActions.Length; ++i)
        {
            val += getActionNumberForId((GameIds)i);
        }
        return val;
    }

    public bool isActionAlreadySelected(GameIds actionType)
    {
        // if ads fix action type number
        if ((int)actionType >= 200)
        {
            actionType = actionType - 200;
        }

        // Selected slots store ids without the 200 offset, so the id is reduced before the linear
        // scan; an empty slot holds 255 and never matches a reduced id under 200.
        for (int i = 0; i < world().activeUserChoosedActions.Length; i++)
        {
            if (world().activeUserChoosedActions[i] == (int)actionType)
            {
                return true;
            }
        }
        return false;
    }

    public GameIds getActiveUserActionForPos(int position)
    {
        if (world() == null)
        {
            return GameIds.ActionNone;
        }
        // 255 marks an empty selection slot; filled slots store the reduced id, and 200 is added
        // back here. Example: stored 3 returns action 203.
        if (world().activeUserChoosedActions[position] == 255)
        {
            return GameIds.ActionNone;
        }

        return (GameIds)(world().activeUserChoosedActions[position] + 200);
    }

    public short getNumberOfActionsForActiveUserActionForPos(int position)
    {
        if (world() == null)
        {
            return 0;
        }
        // getActiveUserActionForPos returns an empty slot as ActionNone.
        int actionId = (int)getActiveUserActionForPos(position);
        // -1 tells the caller the slot is empty, unlike 0, which means a selected action with no
        // items left.
        if (actionId == (int)GameIds.ActionNone)
        {
            return -1;
        }
        return (short)getActionNumberForId((GameIds)actionId);
    }

    public void setActiveActionByIdAndPos(int actionID, int pos)
    {
        // Ids may arrive with or without the 200 offset; both forms are stored reduced.
        if (actionID >= 200)
        {
            actionID -= 200;
        }

        // -1 clears the slot by writing the 255 empty marker; other values are stored as a byte.
        if (actionID == -1)
        {
            world().activeUserChoosedActions[pos] = 255;
        }
        else
        {
            world().activeUserChoosedActions[pos] = (byte)actionID;
        }
    }

    // digger
    public void updateDiggerSettings()
    {
        // Life and fuel are read straight from the level tables, then both drill and engine caches
        // are recomputed so every derived value matches the new upgrade levels.
        maxLife = GC.digger(-1).getData().level_life[GC.digger(-1).getLevelFor(GameIds.Ico_Life_Max)];
        maxFuel = GC.digger(-1).getData().level_fuel[GC.digger(-1).getLevelFor(GameIds.Ico_Fuel_Max)];
        recountDrillConsumptionAfterUpdate();
        recountEngineConsumptionAfterUpdate();
    }

    public float getMaxLife()
    {
        // A negative cache is filled from the current digger's life table; it stays until
        // updateDiggerSettings() runs.
        if (maxLife < 0)
        {
            maxLife = GC.digger(-1).getData().level_life[GC.digger(-1).getLevelFor(GameIds.Ico_Life_Max)];
        }

        return maxLife;
    }

    public float getMaxFuel()
    {
        if (maxFuel < 0)
        {
            maxFuel = GC.digger(-1).getData().level_fuel[GC.digger(-1).getLevelFor(GameIds.Ico_Fuel_Max)];
        }
        return maxFuel;
    }

    public void refilFuelBy(GameIds itemType, long howMuchToAdd = -1)
    {
        float itemVal = 0.0f;
        // An explicit amount other than -1 is added as-is; otherwise the amount comes from the
        // item and its upgrade level.
        if (howMuchToAdd != -1)
        {
            itemVal += howMuchToAdd;
        }
        else
        {
            // The action's upgrade level is looked up with the 200 offset removed.
            int itemLvl = get().getActionLevelFor(itemType - 200);
            if (itemType == GameIds.ActionFuel)
            {
                // Regular fuel adds a flat amount per level: 5, 10, 18, 25, 37 or 50 for levels 0
                // to 5; other item types add nothing.
                if (itemLvl == 0)
                {
                    itemVal += 5;
                }
                else if (itemLvl == 1)
                {
                    itemVal += 10;
                }
                else if (itemLvl == 2)
                {
                    itemVal += 18;
                }
                else if (itemLvl == 3)
                {
                    itemVal += 25;
                }
                else if (itemLvl == 4)
                {
                    itemVal += 37;
                }
                else if (itemLvl == 5)
                {
                    itemVal += 50;
                }
            }
            else if (itemType == GameIds.ActionHugeFuel)
            {
                // Huge fuel adds a share of maximum fuel: 20 percent at level 0 or any level
                // outside 1 to 5, then 30, 50, 60, 70 and 80. Example: maximum 200 at level 2 adds
                // 100.
                float add = 20;
                if (itemLvl == 1)
                {
                    add = 30;
                }
                else if (itemLvl == 2)
                {
                    add = 50;
                }
                else if (itemLvl == 3)
                {
                    add = 60;
                }
                else if (itemLvl == 4)
                {
                    add = 70;
                }
                else if (itemLvl == 5)
                {
                    add = 80;
                }
                itemVal += getMaxFuel() * (add / 100.0f);
            }
        }

        world().activeFuel += itemVal;
        // The tank never exceeds the maximum, so surplus refill is lost.
        if (world().activeFuel > getMaxFuel())
        {
            world().activeFuel = getMaxFuel();
        }
    }

    public void repairLifeBy(GameIds itemType, long howMuchToAdd = -1)
    {
        float itemVal = 0.0f;
        if (howMuchToAdd != -1)
        {
            itemVal += howMuchToAdd;
        }
        else
        {
            // Same scheme as refilFuelBy: flat amounts for repair tools, a share of maximum life
            // for huge repair tools, then a clamp to the maximum.
            int itemLvl = get().getActionLevelFor(itemType - 200);
            if (itemType == GameIds.ActionRepairTools)
            {
                if (itemLvl == 0)
                {
                    itemVal += 5;
                }
                else if (itemLvl == 1)
                {
                    itemVal += 10;
                }
                else if (itemLvl == 2)
                {
                    itemVal += 18;
                }
                else if (itemLvl == 3)
                {
                    itemVal += 25;
                }
                else if (itemLvl == 4)
                {
                    itemVal += 37;
                }
                else if (itemLvl == 5)
                {
                    itemVal += 50;
                }
            }
            else if (itemType == GameIds.ActionHugeRepairTools)
            {
                float add = 20;
                if (itemLvl == 1)
                {
                    add = 30;
                }
                else if (itemLvl == 2)
                {
                    add = 50;
                }
                else if (itemLvl == 3)
                {
                    add = 60;
                }
                else if (itemLvl == 4)
                {
                    add = 70;
                }
                else if (itemLvl == 5)
                {
                    add = 80;
                }
                itemVal += getMaxLife() * (add / 100.0f);
            }
        }

        world().activeLife += itemVal;
        if (world().activeLife > getMaxLife())
        {
            world().activeLife = getMaxLife();
        }
    }

    public float getCurrentLifeValue()
    {
        // Returns a fraction of the maximum; with the clamps in this class it normally stays
        // between 0 and 1.
        return world().activeLife / getMaxLife();
    }

    public float getCurrentFuelValue()
    {
        return world().activeFuel / getMaxFuel();
    }

    // drill 
    public long getDrillPower()
    {
        // Power and time are filled together by the recount, so checking either field's -1 marker
        // fills both.
        if (drillPower < 0)
        {
            recountDrillConsumptionAfterUpdate();
        }
        return drillPower;
    }

    public float getDrillTime()
    {
        if (drillTime < 0)
        {
            recountDrillConsumptionAfterUpdate();
        }
        return drillTime;
    }

    /// <summary>
    /// Static so a caller can preview the cost at another consumption level through lvlToCheck,
    /// with power and fuel levels still taken from the digger.
    /// </summary>
    public static int getDrillFieldConsumptionFor(PlayerDiggerSettings dd, int lvlToCheck = -1)
    {
        int cL = dd.getLevelFor(GameIds.Ico_Digging_Consumption);
        if (lvlToCheck != -1)
        {
            cL = lvlToCheck;
        }
        int pL = dd.getLevelFor(GameIds.Ico_Digging_Power);
        int fL = dd.getLevelFor(GameIds.Ico_Fuel_Max);

        float fuelValue = GameData.getInt(dd.getData().level_fuel, fL);

        // to get value for each field
        float consumptionVal = GameData.getInt(dd.getData().level_digging_consumption, cL);
        // The consumption table value is a percentage of maximum fuel, then the power table value
        // is subtracted. Example: fuel 200 and 30 percent give 60; minus 15 leaves 45.
        float toReturn = consumptionVal * (fuelValue * 0.01f);
        toReturn -= GameData.getInt(dd.getData().digging_consumption, pL);

        // A floor of 10 keeps the cost positive, which also keeps the division in
        // recountDrillConsumptionAfterUpdate away from zero.
        if (toReturn < 10)
        {
            toReturn = 10;
        }

        return (int)toReturn;
    }

    private void recountDrillConsumptionAfterUpdate()
    {
        int pL = GC.digger(-1).getLevelFor(GameIds.Ico_Digging_Power);
        int spdL = GC.digger(-1).getLevelFor(GameIds.Ico_Digging_Speed);
        int fL = GC.digger(-1).getLevelFor(GameIds.Ico_Fuel_Max);
        float fuelValue = GameData.getInt(GC.digger(-1).getData().level_fuel, fL);

        float drillConsumption = getDrillFieldConsumptionFor(GC.digger(-1));
        // The stored value is maximum fuel divided by the field cost. Example: fuel 200 and cost
        // 45 give about 4.44 removed on each updateDrillConsumptionFuel() call.
        fastDrillConsumptionFuel = fuelValue / drillConsumption;
        TORVOROBaseAbstract.d("RECOUNTED FUEL: " + fastDrillConsumptionFuel);

        drillPower = GameData.getInt(GC.digger(-1).getData().level_digging_power, pL);
        drillTime = GameData.getFloat(GC.digger(-1).getData().level_digging_speed, spdL);
    }

    public void updateDrillConsumptionFuel()
    {
        if (fastDrillConsumptionFuel < 0)
        {
            recountDrillConsumptionAfterUpdate();
        }

        // Fuel is floored at zero; callers must check for an empty tank themselves.
        world().activeFuel -= fastDrillConsumptionFuel;
        if (world().activeFuel < 0)
        {
            world().activeFuel = 0;
        }
    }

    // flying / driving
    public float getMaxDriveSpeed()
    {
        // Any cached value above zero is returned; the cache is also refreshed by
        // recountEngineConsumptionAfterUpdate().
        if (savedMaxDriveSpeed > 0)
        {
            return savedMaxDriveSpeed;
        }
        int id = GC.digger(-1).getLevelFor(GameIds.Ico_Engine_Drive_Speed);
        savedMaxDriveSpeed = GC.digger(-1).getData().level_engine_drive_speed[id];
        return savedMaxDriveSpeed;
    }

    public float getMaxFallSpeed()
    {
        // A fixed value that no upgrade changes.
        return -15.0f;
    }

    public float getMaxFlySpeed()
    {
        if (savedMaxFlySpeed > 0)
        {
            return savedMaxFlySpeed;
        }
        int id = GC.digger(-1).getLevelFor(GameIds.Ico_Engine_Fly_Speed);
        savedMaxFlySpeed = GC.digger(-1).getData().level_engine_fly_speed[id];
        return savedMaxFlySpeed;
    }

    /// <summary>
    /// Static preview helper: the engine table value is a percentage of maximum fuel, floored at
    /// 1.5, with lvlToCheck replacing the engine level when it is not -1.
    /// </summary>
    public static float getEngineConsumptionPerMinuteFor(PlayerDiggerSettings dd, int lvlToCheck = -1)
    {
        int eL = dd.getLevelFor(GameIds.Ico_Engine_Consumption);
        if (lvlToCheck != -1)
        {
            eL = lvlToCheck;
        }
        int fL = dd.getLevelFor(GameIds.Ico_Fuel_Max);

        float fuelValue = GameData.getInt(dd.getData().level_fuel, fL);
        float engineConsumptionValue = GameData.getInt(dd.getData().level_engine_consumption, eL);
        float toReturn = engineConsumptionValue * (fuelValue * 0.01f);

        if (toReturn < 1.5f)
        {
            toReturn = 1.5f;
        }

        return toReturn;
    }

    private void recountEngineConsumptionAfterUpdate()
    {
        // flying
        int eL = GC.digger(-1).getLevelFor(GameIds.Ico_Engine_Consumption);
        int dspdL = GC.digger(-1).getLevelFor(GameIds.Ico_Engine_Drive_Speed);
        int fspdL = GC.digger(-1).getLevelFor(GameIds.Ico_Engine_Fly_Speed);
        int fL = GC.digger(-1).getLevelFor(GameIds.Ico_Fuel_Max);
        float fuelValue = GameData.getInt(GC.digger(-1).getData().level_fuel, fL);
        float engineConsumptionValue = GameData.getInt(GC.digger(-1).getData().level_engine_consumption, eL);

        // The per-minute value becomes a per-call cost. Example: fuel 200 and 5 percent give 10,
        // then 200 / 10 = 20, and 20 / 3600 is about 0.0056 fuel per call; flying and driving
        // share this value.
        float engineConsumptionVal = getEngineConsumptionPerMinuteFor(GC.digger(-1));
        engineConsumptionVal = fuelValue / engineConsumptionVal;
        flyEngineConsumption = engineConsumptionVal / 3600.0f;
        driveEngineConsumption = flyEngineConsumption;

        TORVOROBaseAbstract.d("RECOUNTED ENGINE: " + driveEngineConsumption);

        // Both speed caches are refreshed here too, so an upgrade applied through
        // updateDiggerSettings() also updates the speed getters.
        int spL = GC.digger(-1).getLevelFor(GameIds.Ico_Engine_Fly_Speed);
        savedMaxFlySpeed = GC.digger(-1).getData().level_engine_fly_speed[spL];
        spL = GC.digger(-1).getLevelFor(GameIds.Ico_Engine_Drive_Speed);
        savedMaxDriveSpeed = GC.digger(-1).getData().level_engine_drive_speed[spL];

        // idle
        int maxIdleL = Math.Max(dspdL, fspdL);
        if (GC.digger(-1).getData().engine_consumption.Length <= maxIdleL)
        {
            engineConsumptionValue = GC.digger(-1).getData().engine_consumption[GC.digger(-1).getData().engine_consumption.Length - 1];
        }
        else
        {
            engineConsumptionValue = GC.digger(-1).getData().engine_consumption[maxIdleL];
        }

        // Same percentage scheme as flying, but with a floor of 3 before the division, then
        // divided by 3600 for a per-call cost.
        engineConsumptionVal = engineConsumptionValue * (fuelValue * 0.01f);
        if (engineConsumptionVal < 3.0f)
        {
            engineConsumptionVal = 3.0f;
        }
        engineConsumptionVal = fuelValue / engineConsumptionVal;
        idleEngineConsumption = engineConsumptionVal / 3600.0f;
        TORVOROBaseAbstract.d("RECOUNTED IDLE ENGINE: " + idleEngineConsumption);
    }

    public void updateEngineConsumptionFuelByFlying()
    {
        // Each update method recounts only when its own cache is still -1, then subtracts and
        // floors fuel at zero.
        if (flyEngineConsumption < 0)
        {
            recountEngineConsumptionAfterUpdate();
        }

        world().activeFuel -= flyEngineConsumption;
        if (world().activeFuel < 0)
        {
            world().activeFuel = 0;
        }
    }

    public void updateEngineConsumptionFuelByDriving()
    {
        if (driveEngineConsumption < 0)
        {
            recountEngineConsumptionAfterUpdate();
        }

        world().activeFuel -= driveEngineConsumption;
        if (world().activeFuel < 0)
        {
            world().activeFuel = 0;
        }
    }

    public void updateEngineConsumptionFuelByIdle()
    {
        if (idleEngineConsumption < 0)
        {
            recountEngineConsumptionAfterUpdate();
        }

        world().activeFuel -= idleEngineConsumption;
        if (world().activeFuel < 0)
        {
            world().activeFuel = 0;
        }
    }

    // death 
    private float getRecountedAfterArmorDamage(float startDamage, GameIds armorType)
    {
        // Armor levels are read from the world's own digger settings id, not from the current
        // digger used elsewhere in this class.
        DiggerData diggerSettings = GameData.getDiggerFor(world().diggerSettingsId);
        int idLvl = GC.digger(world().diggerSettingsId).getLevelFor(armorType);

        float val = 0;
        switch (armorType)
        {
            case GameIds.Ico_Armor_Explosion:
                val = diggerSettings.level_armor_explosions[idLvl];
                break;
            case GameIds.Ico_Armor_Lawa:
                val = diggerSettings.level_armor_lawa[idLvl];
                break;
            case GameIds.Ico_Armor_Gas:
                val = diggerSettings.level_armor_gas[idLvl];
                break;
            case GameIds.Ico_Armor_Water:
                val = diggerSettings.level_armor_water[idLvl];
                break;
            case GameIds.Ico_Armor_Hit:
                val = diggerSettings.level_armor_hit[idLvl];
                break;
            case GameIds.Ico_Armor_Ice:
                val = diggerSettings.level_armor_ice[idLvl];
                break;
        }

        // The armor value is a percentage reduction. Example: damage 40 with armor 25 leaves 30;
        // an armor type not in the switch leaves the damage unchanged.
        return startDamage - (startDamage * (val * 0.01f));
    }

    public float getFallArmorDamage(float startDamage)
    {
        return getRecountedAfterArmorDamage(startDamage, GameIds.Ico_Armor_Hit);
    }

    public float getExplosionArmorDamage(float startDamage)
    {
        return getRecountedAfterArmorDamage(startDamage, GameIds.Ico_Armor_Explosion);
    }

    public float getGasArmorDamage(float startDamage)
    {
        return getRecountedAfterArmorDamage(startDamage, GameIds.Ico_Armor_Gas);
    }

    public float getLawaArmorDamage(float startDamage)
    {
        return getRecountedAfterArmorDamage(startDamage, GameIds.Ico_Armor_Lawa);
    }

    public float getWaterArmorDamage(float startDamage)
    {
        return getRecountedAfterArmorDamage(startDamage, GameIds.Ico_Armor_Water);
    }

    // mineral

    public int getCurrentMineralCapacity()
    {
        // The total count over all mineral kinds; playerAddMineral() compares it with
        // getMaxMineralCapacity().
        int val = 0;
        for (int i = 0; i < world().activeBackpackMinerals.Length; ++i)
        {
            val += world().activeBackpackMinerals[i];
        }
        return val;
    }

    public int getNonZeroMineralStartingFrom(int startingFrom)
    {
        // Returns the first index at or after startingFrom with a positive count, or -1 when none
        // is left, so callers can step through the backpack by passing the last index plus one.
        for (int i = startingFrom; i < world().activeBackpackMinerals.Length; ++i)
        {
            if (world().activeBackpackMinerals[i] > 0)
            {
                return i;
            }
        }
        return -1;
    }

    public int getAllNonZeroMineralsCount()
    {
        int val = 0;
        for (int i = 0; i < world().activeBackpackMinerals.Length; ++i)
        {
            if (world().activeBackpackMinerals[i] > 0)
            {
                val++;
            }
        }
        return val;
    }

    public ulong getAllNonZeroMineralsValue()
    {
        ulong val = 0;
        for (int i = 0; i < world().activeBackpackMinerals.Length; ++i)
        {
            if (world().activeBackpackMinerals[i] > 0)
            {
                // Count times the per-world unit value; the backpack is left unchanged.
                val += ((ulong)getMineralCountFor(i)) * GUtils.getMineralValueFor(i, world().world);
            }
        }
        return val;
    }

    public ulong sellAllMineralsFromBackpack()
    {
        // Unlike the other mineral methods, this one returns 0 when there is no world or backpack.
        if (world() == null || world().activeBackpackMinerals == null)
        {
            return 0;
        }
        ulong val = 0;
        for (int i = 0; i < world().activeBackpackMinerals.Length; ++i)
        {
            if (world().activeBackpackMinerals[i] > 0)
            {
                // Each sold slot is zeroed as it is counted; the returned total is not credited
                // here, so the caller must add it to the player's money.
                val += (ulong)(getMineralCountFor(i)) * GUtils.getMineralValueFor(i, world().world);
                setZeroMineralCountFor(i);
            }
        }

        return val;
    }

    public void clearAllMineralsFromBackpack()
    {
        for (int i = 0; i < world().activeBackpackMinerals.Length; ++i)
        {
            setZeroMineralCountFor(i);
        }
    }

    public void clearAllActionsFromBackpack()
    {
        clearAllActions();
    }

    public int getMaxMineralCapacity()
    {
        return GameData.getInt(GC.digger(-1).getData().level_capacity_minerals, GC.digger(-1).getLevelFor(GameIds.Ico_Capacity_Minerals));
    }

    public int getMaxActionsCapacity()
    {
        return GameData.getInt(GC.digger(-1).getData().level_capacity_items, GC.digger(-1).getLevelFor(GameIds.Ico_Capacity_Items));
    }

    public int getMineralCountFor(int idMineral)
    {
        return world().activeBackpackMinerals[idMineral];
    }

    public void removeMineralFor(int idMineral, int toRemove)
    {
        // The absolute value is taken, so 5 and -5 both remove five. Example: count 3 minus 5
        // gives -2, which is clamped to 0.
        toRemove = Math.Abs(toRemove);
        world().activeBackpackMinerals[idMineral] -= (short)toRemove;
        if (world().activeBackpackMinerals[idMineral] < 0)
        {
            world().activeBackpackMinerals[idMineral] = 0;
        }
    }

    public int setMineralCountFor(int idMineral, short toAdd)
    {
        // Adds toAdd to the current count rather than replacing it, and returns the new count.
        world().activeBackpackMinerals[idMineral] += toAdd;
        return world().activeBackpackMinerals[idMineral];
    }

    public int setZeroMineralCountFor(int idMineral)
    {
        world().activeBackpackMinerals[idMineral] = 0;
        return world().activeBackpackMinerals[idMineral];
    }

    public void clearAllAura()
    {
        // Exactly 50 aura slots are cleared, and the flag tells the consumer to refresh its aura
        // display.
        for (int i = 0; i < 50; i++)
        {
            world().activeShieldsOrAura[i] = 0;
        }
        needUpdateAura = true;
    }

    public int getAura(GameIds auraID)
    {
        // Aura ids carry the same 200 offset as actions.
        int acId = (int)auraID - 200;
        return world().activeShieldsOrAura[acId];
    }

    /// <summary>
    /// Read-and-reset: a true result is returned once per raised flag, so only one caller should
    /// poll it.
    /// </summary>
    public bool isNeedUpdateAuraAndSetAsFalse()
    {
        if (needUpdateAura == true)
        {
            needUpdateAura = false;
            return true;
        }
        return false;
    }

    public void setAura(GameIds auraID, int count)
    {
        int acId = (int)auraID - 200;
        int oldAura = getAura(auraID);
        // The flag is raised only when the aura was not active before; changing an already active
        // aura does not raise it.
        if (oldAura <= 0)
        {
            needUpdateAura = true;
        }

        // The count is cast to ushort, so values outside 0 to 65535 wrap.
        world().activeShieldsOrAura[acId] = (ushort)(count);
    }

    public void addAura(GameIds auraID, int count)
    {
        int acId = (int)auraID - 200;
        int oldAura = getAura(auraID);
        if (oldAura <= 0)
        {
            needUpdateAura = true;
        }
        // The new count is added to the old one and stored as ushort.
        world().activeShieldsOrAura[acId] = (ushort)(count + oldAura);
    }

    public float getActionRefreshTime(GameIds actionType)
    {
        int lvl = GC.digger(-1).getLevelFor(GameIds.Ico_Other_Refresh_Time);
        int lvlA = get().getActionLevelFor(actionType - 200);
        int oth = GameData.getInt(GC.digger(-1).getData().level_other_refresh_time, lvl);
        // Each action level cuts 50 ms from the base refresh time, with a 500 ms floor, and the
        // result is scaled by the digger's refresh percentage. Example: base 2000 at level 3 gives
        // 1850; at 80 percent that is 1480.
        float val = GameData.getActionFor((int)actionType - 200).refreshTimeInMS - (lvlA * 50.0f);
        if (val < 500)
        {
            val = 500;
        }
        return val * (oth / 100.0f);
    }

    public int getActionLevelFor(GameIds actionType)
    {
        return GC.game().getActionLevelForId(actionType);
    }

    // goal updates
    public long getGoalProgressFor(int goalPosID)
    {
        return world().getGoalValueFor(goalPosID);
    }

    public void setGoalProgressFor(int goalPosID, long newValue)
    {
        // The value is cast to uint before storing, so negative input wraps.
        world().upgradeGoalFor((uint)newValue, goalPosID);
    }

    /// <summary>
    /// Counts the goals of the active world part that isFinishedGoalFor() accepts, sharing one
    /// WorldData lookup.
    /// </summary>
    public int alreadyFinishedGoalsNumber()
    {
        int finishedGoals = 0;
        WorldData wData = GameData.getWorldPartFor(activeWorld.worldPart);
        for (int i = 0; i < wData.availableGoals.Length; ++i)
        {
            if (isFinishedGoalFor(i, wData) == true)
            {
                finishedGoals++;
            }
        }
        return finishedGoals;
    }

    public bool isFinishedGoalFor(int goalPos, WorldData wData = null)
    {
        if (wData == null)
        {
            wData = GameData.getWorldPartFor(activeWorld.worldPart);
        }
        if (wData == null)
        {
            return false;
        }
        GoalData gData = wData.availableGoals[goalPos];
        // Progress is read at the goal type's offset from Goal_Dig_Deep; reaching the needed value
        // is required first.
        if (gData.needValue <= activeWorld.getGoalValueFor(gData.type - GameIds.Goal_Dig_Deep))
        {
            GameIds goalType = gData.type;
            // Currency goals also require the player to hold the needed amount right now, so
            // spending it after reaching the goal makes it unfinished again.
            if (goalType == GameIds.Goal_Gold)
            {
                if (!GUtils.isAwailableForPlayerMoney(gData.needValue))
                {
                    return false;
                }
            }
            else if (goalType == GameIds.Goal_Diamonds)
            {
                if (!GUtils.isAwailableForPlayerDiamonds(gData.needValue))
                {
                    return false;
                }
            }
            if (goalType == GameIds.Goal_Pills)
            {
                if (!GUtils.isAwailableForPlayerPills(gData.needValue))
                {
                    return false;
                }
            }
            if (goalType == GameIds.Goal_Wood)
            {
                if (!GUtils.isAwailableForPlayerWood(gData.needValue))
                {
                    return false;
                }
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// All goals must pass; a world part with no goals can always be finished.
    /// </summary>
    public bool canFinishWorld()
    {
        WorldData wData = GameData.getWorldPartFor(activeWorld.worldPart);

        for (int i = 0; i < wData.availableGoals.Length; ++i)
        {
            if (isFinishedGoalFor(i, wData) == false)
            {
                return false;
            }
        }

        return true;
    }

    public void initAndAddGoalDelegates()
    {
        // clearWorld() leaves the table null, so it is recreated here before every slot is reset.
        if (goalList == null)
        {
            goalList = new OnGoalUpdateDelegate[15];
        }
        for (int i = 0; i < goalList.Length; i++)
        {
            goalList[i] = null;
        }

        // When the world part has no data, all slots stay null and every callUpdate method does
        // nothing.
        WorldData wData = GameData.getWorldPartFor(activeWorld.worldPart);
        if (wData == null)
        {
            return;
        }
        GoalData[] gData = wData.availableGoals;
        for (int i = 0; i < gData.Length; i++)
        {
            if (gData[i] == null)
            {
                continue;
            }

            // ID is declared inside the loop, so each delegate keeps its own slot index;
            // activeWorld is read when the delegate runs, not when it is created.
            int ID = gData[i].type - GameIds.Goal_Dig_Deep;
            switch (gData[i].type)
            {
                // add delegates for each kinds of goals 
                case GameIds.Goal_Dig_Deep:
                    {
                        // Depth and field count have dedicated updaters; boss, bases and digger
                        // level store the given value, and the remaining goals pass it to
                        // updateGoalWorldValueFor.
                        goalList[ID] = delegate (long newValue)
                        {
                            GoalUtils.updateDiggingDeepGoal(activeWorld, ID, (int)newValue);
                        };
                        break;
                    }
                case GameIds.Goal_Dig_Fields:
                    goalList[ID] = delegate (long newValue)
                    {
                        GoalUtils.updateDiggingFieldCountGoal(activeWorld, ID, (int)newValue);
                    };
                    break;
                case GameIds.Goal_Beat_Boss:
                    goalList[ID] = delegate (long newValue)
                    {
                        GoalUtils.setGoalWorldValueFor(activeWorld, ID, newValue);
                    };
                    break;
                case GameIds.Goal_Build_Bases:
                    goalList[ID] = delegate (long newValue)
                    {
                        GoalUtils.setGoalWorldValueFor(activeWorld, ID, newValue);
                    };
                    break;
                case GameIds.Goal_Diamonds:
                    goalList[ID] = delegate (long newValue)
                    {
                        GoalUtils.updateGoalWorldValueFor(activeWorld, ID, (int)newValue);
                    };
                    break;
                case GameIds.Goal_Digger_Level:
                    goalList[ID] = delegate (long newValue)
                    {
                        GoalUtils.setGoalWorldValueFor(activeWorld, ID, newValue);
                    };
                    break;
                case GameIds.Goal_Find_Minerals:
                    goalList[ID] = delegate (long newValue)
                    {
                        GoalUtils.updateGoalWorldValueFor(activeWorld, ID, (int)newValue);
                    };
                    break;
                case GameIds.Goal_Find_Puzzle:
                    goalList[ID] = delegate (long newValue)
                    {
                        GoalUtils.updateGoalWorldValueFor(activeWorld, ID, (int)newValue);
                    };
                    break;
                case GameIds.Goal_Find_Treasures:
                    goalList[ID] = delegate (long newValue)
                    {
                        GoalUtils.updateGoalWorldValueFor(activeWorld, ID, (int)newValue);
                    };
                    break;
                case GameIds.Goal_Gold:
                    goalList[ID] = delegate (long newValue)
                    {
                        GoalUtils.updateGoalWorldValueFor(activeWorld, ID, (int)newValue);
                    };
                    break;
                case GameIds.Goal_Pills:
                    goalList[ID] = delegate (long newValue)
                    {
                        GoalUtils.updateGoalWorldValueFor(activeWorld, ID, (int)newValue);
                    };
                    break;
                case GameIds.Goal_Wood:
                    goalList[ID] = delegate (long newValue)
                    {
                        GoalUtils.updateGoalWorldValueFor(activeWorld, ID, (int)newValue);
                    };
                    break;
            }
        }
    }

    public void callUpdateDiggingDeepGoal(int newDeep)
    {
        // Each call method reads a fixed slot; the index must match the goal type's offset from
        // Goal_Dig_Deep that initAndAddGoalDelegates() used.
        OnGoalUpdateDelegate toCall = goalList[0];
        if (toCall != null)
        {
            toCall(newDeep);
        }
    }

    public void callUpdateDiggingFieldNumberGoal(int toAdd)
    {
        OnGoalUpdateDelegate toCall = goalList[1];
        if (toCall != null)
        {
            toCall(toAdd);
        }
    }

    public void callUpdateDiamondGoal(int toAdd)
    {
        OnGoalUpdateDelegate toCall = goalList[3];
        if (toCall != null)
        {
            toCall(toAdd);
        }
    }

    public void callUpdateMoneyGoal(long toAdd)
    {
        OnGoalUpdateDelegate toCall = goalList[2];
        if (toCall != null)
        {
            toCall(toAdd);
        }
    }

    public void callUpdatePillsGoal(int toAdd)
    {
        OnGoalUpdateDelegate toCall = goalList[4];
        if (toCall != null)
        {
            toCall(toAdd);
        }
    }

    public void callUpdateWoodGoal(int toAdd)
    {
        OnGoalUpdateDelegate toCall = goalList[5];
        if (toCall != null)
        {
            toCall(toAdd);
        }
    }

    public void callUpdateTreasureFindGoal(int toAdd)
    {
        OnGoalUpdateDelegate toCall = goalList[6];
        if (toCall != null)
        {
            toCall(toAdd);
        }
    }

    public void callUpdateMineralsFindGoal(int toAdd)
    {
        OnGoalUpdateDelegate toCall = goalList[8];
        if (toCall != null)
        {
            toCall(toAdd);
        }
    }

    public void callUpdatePuzzleFindGoal(int toAdd)
    {
        OnGoalUpdateDelegate toCall = goalList[7];
        if (toCall != null)
        {
            toCall(toAdd);
        }
    }

    public void callUpdateBuildBasesGoal()
    {
        OnGoalUpdateDelegate toCall = goalList[9];
        if (toCall != null)
        {
            int builded = 0;
            // Bases are counted from index 1, so the base at index 0 is never included; the count
            // is computed only when the goal exists.
            for (int i = 1; i < SaveWorld.BASES; ++i)
            {
                if (activeWorld.baseBuildings[i].isBuild)
                {
                    builded++;
                }
            }
            toCall(builded);
        }
    }

    public void callUpdateBeatBossGoal(bool isDead)
    {
        OnGoalUpdateDelegate toCall = goalList[10];
        if (toCall != null)
        {
            // The boss goal receives 1 when the boss is dead and 0 otherwise.
            toCall(isDead ? 1 : 0);
        }
    }

    public void callUpdateDiggerLevelGoal()
    {
        OnGoalUpdateDelegate toCall = goalList[11];
        if (toCall != null)
        {
            // The level comes from the world's own digger settings id.
            toCall(GC.digger(activeWorld.diggerSettingsId).getCurrentLevel());
        }
    }

    // static
    public static PlayerController get()
    {
        // Created on first use with an empty world; load() or newGame() must run before the
        // world-based methods.
        if (instance == null)
        {
            instance = new PlayerController();
        }
        return instance;
    }

    public static SaveWorld world()
    {
        // Null before load() or newGame() and after clearWorld(); only some methods check for
        // that.
        return get().activeWorld;
    }

    public static BossData boss()
    {
        return get().activeWorld.boss;
    }

    // Digger map
    public byte[] getMap()
    {
        // Returns the world's own array, so changes made through it change the saved world.
        return activeWorld.worldArray;
    }

    public int getMapWidth()
    {
        return activeWorld.xSize;
    }

    // save
    private static long getLastSaveInSec()
    {
        // Stored as an int in PlayerPrefs, matching the int cast in canSave().
        return PlayerPrefs.GetInt("getLastSaveInSec", 0);
    }

    private static bool canSave()
    {
        // The scene with build index 1 always saves and does not update the stored timestamp.
        if (SceneManager.GetActiveScene().buildIndex == 1)
        {
            return true;
        }
        long lastSaveCall = getLastSaveInSec();
        long now = TORVOROUtils.getTimeInSecondsAsInt();
        long diff = now - lastSaveCall;
        // Saves less than six seconds apart are skipped. Example: last save 100, now 104 gives 4
        // and no save; now 106 gives 6, stores 106 and saves.
        if (diff <= 5)
        {
            return false;
        }
        PlayerPrefs.SetInt("getLastSaveInSec", (int)now);
        PlayerPrefs.Save();
        return true;
    }

    /// <summary>
    /// The digger position is updated before the throttle check, so a skipped save still records
    /// the position in memory. The world is serialized at once and the file written on a worker
    /// thread under the shared file lock.
    /// The callback only logs the result.
    /// </summary>
    public void save()
    {
        if (activeWorld == null)
        {
            return;
        }
        // The timestamp is set before the throttle check, so it changes even when no file is
        // written.
        lastSaveTimeInSeconds = TORVOROUtils.getTimeInSeconds();

        if (GameSC.get() != null)
        {
            // The p_fX and p_fY prefs are reset to -1 whenever a game scene controller exists.
            PlayerPrefs.SetInt("p_fX", -1);
            PlayerPrefs.SetInt("p_fY", -1);
            Player p = InGameController.getPlayer();
            // In boss mode the digger is placed at the boss restart point, shifted half a unit on
            // x, and the map cell there is set to empty with the y value negated.
            if (BossCageController.isBossMode())
            {
                BossData boss = activeWorld.getBossData();
                Vector3 bPos = boss.getDiggerRestartPosition();
                activeWorld.diggerPosX = bPos.x + 0.5f;
                activeWorld.diggerPosY = bPos.y;
                GameWorldHelper.updateWorld(MineralType.MineralEmpty, boss.diggerRestartX, -boss.diggerRestartY);
            }
            else if (p.isPlayerDead() == false && p.getPlayerPosX() != -1)
            {
                activeWorld.diggerPosX = p.getPlayerPosX();
                activeWorld.diggerPosY = p.getPlayerPosY();
            }
            else
            {
                TORVOROBaseAbstract.d("Player is dead - doesn't update his position");
            }
        }

        if (!canSave())
        {
            return;
        }

        // Shared by the two delegates: the worker sets it on failure, and the finish callback
        // reads it to choose the log message.
        Exception excption = null;
        // The world is read here, on the main thread that changes it; the worker only writes.
        byte[] worldBytes = TORVOROFilesUtils.toBytes<SaveWorld>(activeWorld);

        TORVOROThread.onStart(GC.get(), delegate {
            try
            {
                // The same lock as load(), so a background write and a load never touch the file
                // at once.
                lock (TORVORO.instance().fileLockThis)
                {
                    TORVOROFilesUtils.SaveFastBinary("gameSave", worldBytes, "saves/");
                }
            }
            catch (Exception ex)
            {
                excption = ex;
                TORVOROBaseAbstract.exc(ex, "Error while saving game");
            }
        }, delegate {
            if (excption == null)
            {
                TORVOROBaseAbstract.i("Saved Game Sucessfully");
            }
            else
            {
                TORVOROBaseAbstract.e("Saved Game Failed");
            }
        });
    }

    public void load()
    {
        // Taken under the lock used by the save worker, so a load waits for any write in progress.
        lock (TORVORO.instance().fileLockThis)
        {
            activeWorld = TORVOROFilesUtils.Load<SaveWorld>("gameSave", "saves/");
        }
        // A failed load leaves activeWorld null and skips the goal table rebuild, so the old table
        // stays.
        if (activeWorld == null)
        {
            return;
        }

        // I used bigger 1000x300 sizes but for speedup I want lower digger
        if (activeWorld.mapWorldType == (byte)MapWorldType.single_normal)
        {
            // Sizes stored in the save are replaced for this map type after loading.
            activeWorld.xSize = 100;

            activeWorld.ySize = 1000;
        }
        // The goal table is rebuilt for the loaded world part; callUpdate methods rely on it.
        initAndAddGoalDelegates();

        if (!TORVOROConst.isRelease)
        {
            TORVOROBaseAbstract.d("Loading player world...");
        }
    }

    public void newGame(World worldID, int worldPart, MapWorldType mapWorldType, int diggerID)
    {
        // A new world replaces the current one in memory only; nothing is written until save()
        // runs.
        activeWorld = WorldRandomizerUtils.newGame(worldID, worldPart, mapWorldType, diggerID);

        initAndAddGoalDelegates();
    }
}
