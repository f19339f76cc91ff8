/*
 * Static helpers for a digging game that price items and minerals, format large amounts, change
 * and clamp the player's currencies, run paid purchases, fire consumable actions around the
 * player's grid cell and spread water through the world grid. The purchase helpers check a
 * balance, then deduct through changeValueFor, which clamps at zero and saves the configuration,
 * then refresh the counters. executeActionWithId checks the charge count, runs the action's
 * private helper and then spends one charge through PlayerController. The blast helpers write
 * explosion cells through GameWorldHelper, and their radius grows with an upgrade level. Only
 * fibboMoney keeps state between calls, in two static fields that cache its last result.
 */
using System;
using UnityEngine;

/* Game Utils for independent methods - just to get informations executed not from the main class*/
public class GUtils
{

    /// <summary>
    /// Index of the last fibboMoney call that went through the loop; -1 means nothing is cached
    /// yet.
    /// </summary>
    static int prevN = -1;
    /// <summary>
    /// Result of that call; while it still holds its initial 1 the cache is treated as empty and
    /// not read.
    /// </summary>
    static ulong prevValue = 1;

    /* SECTION FOR GENERATION OF VALUES DEPENDS ON OTHER ACTIONS */
    #region  SECTION FOR GENERATION OF VALUES DEPENDS ON OTHER ACTIONS
    /* Method for getting a cost of some item */
    public static long getRecountedValueDependsOnStars(int starCount, long cost)
    {
        // The config array entry for this star count is a percentage, with 100 when it is missing,
        // so the cost is unchanged by default; an entry of 150 turns a cost of 1000 into 1500.
        float percentage = TORVORO.data().getIArrayValue("diggerStartXFactor", starCount, 100) * 0.01f;
        float newValue = cost * percentage;
        // The cast truncates toward zero, and because the cost goes through a float, very large
        // costs lose their low digits.
        return (long)newValue;
    }

    /* Method for getting a mineral in a game value depended on world and how many minerals digger get */
    public static ulong getMineralValueFor(int idMineral, int activeWorld)
    {
        // Ids outside 0..30, or past the end of GameData.mineral_1, are worth 0 rather than
        // throwing on the lookups below.
        if (idMineral < 0 || idMineral > 30)
        {
            return 0UL;
        }
        if (idMineral >= GameData.mineral_1.Length)
        {
            return 0UL;
        }
        long minerals_digger_get = GC.getStatsFor((MineralType)((byte)idMineral), activeWorld);
        long mineralCostFor = GameData.getMineralCostFor(activeWorld, idMineral);
        // While the count of this mineral already dug in this world is below the configured float
        // (default 0), the full base cost is paid.
        if (minerals_digger_get < TORVORO.data().getFloat("mineralOneTimeLostValueInPercent", 0f))
        {
            return (ulong)mineralCostFor;
        }
        // Both operands of the division are integers, so it truncates: 250 dug, 100 needed and 5
        // percent give 250/100 = 2, then 2 * 5 = 10 percent lost.
        float percent = (int)((minerals_digger_get / (TORVORO.data().getInt("mineralNeedToFindToLostValue", 0)) * TORVORO.data().getFloat("mineralOneTimeLostValueInPercent", 0f)));
        // Turns the loss into the share kept: 10 percent lost keeps 90.
        percent = 100 - percent;
        // The share kept never falls below 10 percent: 5000 dug with the values above gives 250
        // lost and a negative share, which is raised to 10.
        if (percent < 10)
        {
            percent = 10;
        }
        percent /= 100;
        // With 90 percent kept, a base cost of 1000 becomes 900.
        long mineralValue = (long)(mineralCostFor * percent);
        return (ulong)mineralValue;
    }

    /// <summary>
    /// Adds a signed amount to the resource named by gameID and saves; each currency is reached
    /// through two ids that share one counter.
    /// </summary>
    public static void changeValueFor(GameIds gameID, long amount)
    {
        switch (gameID)
        {
            case GameIds.Ico_Coins:
            case GameIds.Id_IceWorld_Mineral_Special_Coins:
                GC.game().money = GC.game().money + amount;
                // Every currency is clamped at zero, so spending more than the balance leaves 0
                // instead of a negative value.
                if (GC.game().money < 0)
                {
                    GC.game().money = 0;
                }
                break;
            case GameIds.Ico_Diamonds:
            case GameIds.Id_IceWorld_Mineral_Special_Treasure_1:
                GC.game().diamonds = GC.game().diamonds + amount;
                if (GC.game().diamonds < 0)
                {
                    GC.game().diamonds = 0;
                }
                break;
            case GameIds.Ico_Pills:
            case GameIds.Id_IceWorld_Mineral_Special_Treasure_2:
                GC.game().pills = GC.game().pills + amount;
                if (GC.game().pills < 0)
                {
                    GC.game().pills = 0;
                }
                break;
            case GameIds.Ico_Wood:
            case GameIds.Id_IceWorld_Mineral_Special_Treasure_3:
                GC.game().wood = GC.game().wood + amount;
                if (GC.game().wood < 0)
                {
                    GC.game().wood = 0;
                }
                break;
            case GameIds.Ico_Exp:
                // Experience returns right away, so this branch skips the saveConfig call at the
                // end.
                GC.game().increaseUserExperience((int)amount);
                return;
            default:
                // Any other id goes to the running world game and is saved afterwards, even when
                // no game is active there.
                addToTheActiveWorldGame(gameID, amount);
                break;
        }
        GC.get().saveConfig();
    }

    /// <summary>
    /// Sends a reward to the active world: mineral ids go to the mineral store, life and fuel to
    /// their refills, and every other id to the action counters.
    /// </summary>
    private static void addToTheActiveWorldGame(GameIds gameID, long amount)
    {
        // Bails out when the controller or the world is missing, since the calls below need both.
        if (PlayerController.get() == null || PlayerController.world() == null)
        {
            TORVOROBaseAbstract.e("No active game for reward!!!");
            return;
        }
        // Ids 0 to 30 are treated as mineral ids, the same range getMineralValueFor accepts.
        if ((int)gameID >= 0 && (int)gameID <= 30)
        {
            PlayerController.get().removeMineralFor((int)gameID, (int)amount);
            return;
        }
        switch (gameID)
        {
            case GameIds.Ico_Life:
                PlayerController.get().repairLifeBy(gameID, amount);
                break;
            case GameIds.Ico_Fuel:
                PlayerController.get().refilFuelBy(gameID, amount);
                break;
            default:
                // The amount is cast to short, so values outside -32768..32767 wrap around.
                PlayerController.get().addActionNumberForId(gameID, (short)amount);
                break;
        }
    }

    /// <summary>
    /// Returns null and logs an error when the world list is missing or the id is outside
    /// 0..Count-1, so callers must check for null.
    /// </summary>
    public static WorldData getWorldDataFor(int id)
    {
        if (!(GameData.worldPartArray != null && id >= 0 && id < GameData.worldPartArray.Count))
        {
            TORVOROBaseAbstract.e("GetWorldGoalsFor - world part is empty!");
            return null;
        }
        return GameData.worldPartArray[id];
    }

    /// <summary>
    /// Returns 0 when the world list is missing, so a loop bounded by this size runs no iterations.
    /// </summary>
    public static int getWorldDataSize()
    {
        if (GameData.worldPartArray == null)
        {
            TORVOROBaseAbstract.e("GetWorldGoalsFor - world part is empty!");
            return 0;
        }
        return GameData.worldPartArray.Count;
    }

    /// <summary>
    /// Grows secValue in n compound steps with falling rates: 40 percent for the first four steps,
    /// then 20, 13, 5, 2, 0.5 and 0.05 percent in later bands.
    /// </summary>
    public static ulong fibboMoney(int n, ulong startValue = 450UL, ulong secValue = 670UL)
    {
        if (n == 0)
        {
            return startValue;
        }
        if (n == 1)
        {
            return secValue;
        }
        // Repeated calls with the same n return the stored result without running the loop again.
        if (prevN == n && prevValue != 1UL)
        {
            return prevValue;
        }
        float money = secValue;
        // For n = 2 the loop gives 670 * 1.4 = 938, then 938 * 1.4 = 1313.2, which returns 1313
        // with the default values.
        for (int i = 0; i < n; i++)
        {
            if (i < 4)
            {
                money += money * 0.4f;
            }
            else if (i < 10)
            {
                money += money * 0.2f;
            }
            else if (i < 30)
            {
                money += money * 0.13f;
            }
            else if (i < 50)
            {
                money += money * 0.05f;
            }
            else if (i < 80)
            {
                money += money * 0.02f;
            }
            else if (i < 120)
            {
                money += money * 0.005f;
            }
            else
            {
                money += money * 0.0005f;
            }
        }
        prevN = n;
        // Storing the truncated value here fills the cache read at the start of the method.
        prevValue = (ulong)money;
        return (ulong)money;
    }

    public static long getRecountedUpdatePrice(long itemPrice)
    {
        return itemPrice;
    }

    public static long getRecountedMineralPrice(long mineralPrice)
    {
        return mineralPrice;
    }

    /// <summary>
    /// Shortens an amount to a whole number of thousands, millions or billions; values under 10000,
    /// negatives included, are printed in full.
    /// </summary>
    public static string formatMoney(long value)
    {
        if (value < 10000L)
        {
            return string.Empty + value;
        }
        else if (value < 1000000L)
        {
            float val = value * 0.001f;
            // The cast truncates, so 12345 gives 12.345 and prints "12K"; 999999 prints "999K"
            // rather than rounding up to "1M".
            return string.Format("{0}K", (long)val);
        }
        else if (value < 1000000000L)
        {
            float val = value * 1e-06f;
            return string.Format("{0}M", (long)val);
        }
        else
        {
            float val = value * 1e-09f;
            return string.Format("{0}B", (long)val);
        }
    }

    /// <summary>
    /// Same bands as formatMoney, but keeps two decimals: 15000 prints "15.00K" and 2500000 prints
    /// "2.50M".
    /// </summary>
    public static string formatMoneyWith2Places(long value)
    {
        if (value < 10000L)
        {
            return string.Empty + value;
        }
        else if (value < 1000000L)
        {
            float val = value * 0.001f;
            // The "0.00" format rounds instead of truncating and uses the current culture's
            // decimal separator.
            return string.Format("{0:0.00}K", val);
        }
        else if (value < 1000000000L)
        {
            float val = value * 1e-06f;
            return string.Format("{0:0.00}M", val);
        }
        else
        {
            float val = value * 1e-09f;
            return string.Format("{0:0.00}B", val);
        }
    }
    #endregion

    /* SECTION FOR CHECKING IF USER AVAILABLE TO BUY SOMETHING */
    #region  SECTION FOR CHECKING IF USER AVAILABLE TO BUY SOMETHING

    /* Method for checking if user level not too big */
    public static bool canPlayerUpdateElements(int diggerID)
    {
        // Returns the digger's own upgrade check for the digger with this id.
        return GC.digger(diggerID).canUserUpgrade();
    }


    /* Method for checking if user have enought money for some acts - updates,buying and ect. */
    public static bool isAwailableForPlayerMoney(long costItem)
    {
        if (GC.game().money >= costItem)
        {
            return true;
        }
        return false;
    }

    public static bool isAwailableForPlayerWood(long costItem)
    {
        if (GC.game().wood >= costItem)
        {
            return true;
        }
        return false;
    }

    /* Method for checking if user have enought diamonds for some acts - updates,buying and ect. */
    public static bool isAwailableForPlayerDiamonds(long diamondsNeed)
    {
        if (GC.game().diamonds >= diamondsNeed)
        {
            return true;
        }
        return false;
    }

    /* Method for checking if user have enought pills for some acts - updates,buying and ect. */
    public static bool isAwailableForPlayerPills(long cost)
    {
        if (GC.game().pills >= cost)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// On success the coins are taken through changeValueFor, which also saves, then the counters
    /// are refreshed; on failure nothing changes and a click sound and tooltip appear.
    /// </summary>
    public static bool tryToBuyForMoney(long cost)
    {
        if (GC.game().money >= cost)
        {
            changeValueFor(GameIds.Ico_Coins, -cost);
            GC.get().refreshCounters();
            return true;
        }
        else
        {
            FactorySound.factory().playClickButton();
            DialogUtils.showTopTooltip(TORVOROLoc.Get("dialog_not_enought_money_to_buy"), 1000);
            return false;
        }
    }

    public static bool tryToBuyForWoods(long cost)
    {
        if (GC.game().wood >= cost)
        {
            changeValueFor(GameIds.Ico_Wood, -cost);
            GC.get().refreshCounters();
            return true;
        }
        else
        {
            FactorySound.factory().playClickButton();
            DialogUtils.showTopTooltip(TORVOROLoc.Get("dialog_not_enought_wood_to_buy"), 1000);
            return false;
        }
    }

    public static bool tryToBuyForDiamonds(long cost)
    {
        if (GC.game().diamonds >= cost)
        {
            changeValueFor(GameIds.Ico_Diamonds, -cost);
            GC.get().refreshCounters();
            return true;
        }
        else
        {
            FactorySound.factory().playClickButton();
            DialogUtils.showTopTooltip(TORVOROLoc.Get("dialog_not_enought_diamonds_to_buy"), 1000);
            return false;
        }
    }

    /// <summary>
    /// Both balances are checked before either is charged, so a shortfall in one currency leaves
    /// both untouched.
    /// </summary>
    public static bool tryToBuyForMoneyAndDiamonds(long costMoney, long costDiamonds)
    {
        if (GC.game().money >= costMoney && GC.game().diamonds >= costDiamonds)
        {
            changeValueFor(GameIds.Ico_Coins, -costMoney);
            changeValueFor(GameIds.Ico_Diamonds, -costDiamonds);
            GC.get().refreshCounters();
            return true;
        }
        else
        {
            FactorySound.factory().playClickButton();

            // When both are short, the diamond message is shown, because it is checked first.
            if (!isAwailableForPlayerDiamonds(costDiamonds))
            {
                DialogUtils.showTopTooltip(TORVOROLoc.Get("dialog_not_enought_diamonds_to_buy"), 1000);
                return false;
            }
            else if (!isAwailableForPlayerMoney(costMoney))
            {
                DialogUtils.showTopTooltip(TORVOROLoc.Get("dialog_not_enought_money_to_buy"), 1000);
                return false;

            }
            // Reached only if the balances changed between the first check and these; it fails
            // with no tooltip.
            return false;
        }
    }

    /// <summary>
    /// Prices a refill in tiers: 5 units cost 10, 30 units cost (30 - 10) * 4 + 20 = 100, 70 units
    /// cost (70 - 50) * 6 + 60 = 180.
    /// </summary>
    public static long recountFuelPrice(float needFuel)
    {
        if (needFuel < 10)
        {
            // A negative amount falls into this tier and gives a negative price.
            return (long)(needFuel * 2);
        }
        if (needFuel < 50)
        {
            long pr1 = (long)((needFuel - 10) * 4);
            return pr1 + 20;
        }
        if (needFuel < 100)
        {
            long pr1 = (long)((needFuel - 50) * 6);
            return pr1 + 20 + 40;
        }
        // From 100 units up the whole amount is charged at 12 each, so 100 units cost 1200.
        return (long)(needFuel * 12);
    }


    /// <summary>
    /// Uses the same tiers and numbers as recountFuelPrice, applied to missing life.
    /// </summary>
    public static long recountLifePrice(float needLife)
    {
        if (needLife < 10)
        {
            return (long)(needLife * 2);
        }
        if (needLife < 50)
        {
            long pr1 = (long)((needLife - 10) * 4);
            return pr1 + 20;
        }
        if (needLife < 100)
        {
            long pr1 = (long)((needLife - 50) * 6);
            return pr1 + 20 + 40;
        }
        return (long)(needLife * 12);
    }
    #endregion


    #region Actions With Game

    /* Method for executing some item */
    public static bool executeActionWithId(GameIds id)
    {
        int actionCount = PlayerController.get().getActionNumberForId(id);
        if (actionCount <= 0)
        {
            return false;
        }
        // Cleared first so that only the bomb branches below leave a value in it.
        Player.lastUsedAction = GameIds.ActionNone;
        Player playerMovement = InGameController.getPlayer();
        // Read once up front; the bombs ignore it in boss mode, fuel and repairs never read it,
        // and the rest refuse without it.
        bool playerMayDoAction = playerMovement.checkIfPlayerMayDoAction();
        switch (id)
        {
            case GameIds.ActionDynamite:
                // In boss mode no blast is made, but the charge is still spent and lastUsedAction
                // still set.
                if (!BossCageController.isBossMode())
                {
                    if (!playerMayDoAction)
                    {
                        return false;
                    }
                    FactorySound.factory().playBombDynamiteExplosion();
                    useDynamite(playerMovement, playerMovement.getPlayerFieldX(), playerMovement.getPlayerFieldY());
                }
                Player.lastUsedAction = GameIds.ActionDynamite;
                PlayerController.get().useActionForId(id);
                break;
            case GameIds.ActionBomb:
                if (!BossCageController.isBossMode())
                {
                    if (!playerMayDoAction)
                    {
                        return false;
                    }
                    FactorySound.factory().playBombDynamiteExplosion();
                    useBomb(playerMovement, playerMovement.getPlayerFieldX(), playerMovement.getPlayerFieldY());
                }
                Player.lastUsedAction = GameIds.ActionBomb;
                PlayerController.get().useActionForId(id);
                break;
            case GameIds.ActionMegaBomb:
                if (!BossCageController.isBossMode())
                {
                    if (!playerMayDoAction)
                    {
                        return false;
                    }
                    FactorySound.factory().playBombDynamiteExplosion();
                    useMegaBomb(playerMovement, playerMovement.getPlayerFieldX(), playerMovement.getPlayerFieldY());
                }
                Player.lastUsedAction = GameIds.ActionMegaBomb;
                PlayerController.get().useActionForId(id);
                break;
            case GameIds.ActionFuel:
            case GameIds.ActionHugeFuel:
                // The amount -1 is passed on to refilFuelBy together with the action id.
                PlayerController.get().refilFuelBy(id, -1L);
                PlayerController.get().useActionForId(id);
                FactorySound.factory().playShopRefill();
                break;
            case GameIds.ActionRepairTools:
            case GameIds.ActionHugeRepairTools:
                PlayerController.get().repairLifeBy(id, -1L);
                PlayerController.get().useActionForId(id);
                FactorySound.factory().playShopRepair();
                break;
            case GameIds.ActionTeleport:
                if (!playerMayDoAction)
                {
                    return false;
                }
                // No charge is spent here; useTeleport spends it itself, or only after the player
                // confirms the dialog.
                useTeleport(playerMovement, playerMovement.getPlayerFieldX(), playerMovement.getPlayerFieldY());
                break;
            case GameIds.ActionStationTeleport:
                if (!playerMayDoAction)
                {
                    return false;
                }
                // The charge is spent only if the teleport was actually built.
                if (useStationTeleport(playerMovement, playerMovement.getPlayerFieldX(), playerMovement.getPlayerFieldY()))
                {
                    FactorySound.factory().playBuildTeleport();
                    PlayerController.get().useActionForId(id);
                    return true;
                }
                return false;
            case GameIds.ActionGoldenDrill:
                if (!playerMayDoAction)
                {
                    return false;
                }
                useGoldenDrill();
                PlayerController.get().useActionForId(id);
                return true;
            case GameIds.ActionWoodenHoler:
                if (!playerMayDoAction)
                {
                    return false;
                }
                if (useWoodenHolder(playerMovement.getPlayerFieldX(), playerMovement.getPlayerFieldY()))
                {
                    FactorySound.factory().playBuildTeleport();
                    // After the holder is placed, the three cells in row fieldY + 1 centred on the
                    // player are refreshed.
                    int playerFieldX = playerMovement.getPlayerFieldX();
                    int playerFieldY = playerMovement.getPlayerFieldY();
                    GameWorldHelper.updateActualStatus(playerFieldX - 1, playerFieldY + 1);
                    GameWorldHelper.updateActualStatus(playerFieldX, playerFieldY + 1);
                    GameWorldHelper.updateActualStatus(playerFieldX + 1, playerFieldY + 1);
                    PlayerController.get().useActionForId(id);
                    return true;
                }
                return false;
            case GameIds.ActionArmorGas:
            case GameIds.ActionArmorIce:
            case GameIds.ActionArmorLawa:
            case GameIds.ActionArmorWater:
            case GameIds.ActionArmorExplosion:
            case GameIds.ActionArmorHit:
                if (!playerMayDoAction)
                {
                    return false;
                }
                FactorySound.factory().playAddShield();
                useShield(id);
                PlayerController.get().useActionForId(id);
                return true;
        }
        // An id with charges but no case here returns true without spending anything.
        return true;
    }

    /// <summary>
    /// Gives golden-drill charges that grow with the level read for Ico_Armor_Water: 2 at level 0,
    /// 8 at level 3 and 14 at level 5 or more.
    /// </summary>
    private static void useGoldenDrill()
    {
        int actionLevelFor = PlayerController.get().getActionLevelFor(GameIds.Ico_Armor_Water);
        int charges = 2;
        if (actionLevelFor > 0)
        {
            charges += 2;
        }
        if (actionLevelFor > 1)
        {
            charges += 2;
        }
        if (actionLevelFor > 2)
        {
            charges += 2;
        }
        if (actionLevelFor > 3)
        {
            charges += 2;
        }
        if (actionLevelFor > 4)
        {
            charges += 4;
        }
        FactorySound.factory().playAddShield();
        PlayerController.get().addAura(GameIds.ActionGoldenDrill, charges);
    }

    /// <summary>
    /// Shield time is based on the level read for the id 200 below the shield id: 5 at level 0, 30
    /// at level 2 and 120 at level 5 or more.
    /// </summary>
    private static void useShield(GameIds shieldID)
    {
        int actionLevelFor = PlayerController.get().getActionLevelFor(shieldID - 200);
        int duration = 5;

        if (actionLevelFor > 0)
        {
            duration += 10;
        }
        if (actionLevelFor > 1)
        {
            duration += 15;
        }
        if (actionLevelFor > 2)
        {
            duration += 20;
        }
        if (actionLevelFor > 3)
        {
            duration += 20;
        }
        if (actionLevelFor > 4)
        {
            duration += 50;
        }
        PlayerController.get().addAura(shieldID, duration);
    }

    /// <summary>
    /// Makes the player immortal during the blast and schedules a reset to mortal through
    /// TORVOROSyncThread.onPostStart with 100.
    /// </summary>
    private static void userActionBombImmortality(Player player)
    {
        player.setAsImmortal(true);
        TORVOROSyncThread.onPostStart(100, delegate
        {
            // Unity's bool conversion is false for a destroyed object, so a player removed before
            // the callback runs is left alone.
            if (!player)
            {
                return;
            }
            player.setAsImmortal(false);
        });
    }

    /// <summary>
    /// Blasts a vertical line through the player's cell: one cell above and below at level 0, up to
    /// four each way from level 3, eight cells in all.
    /// </summary>
    private static void useDynamite(Player player, int fieldX, int fieldY)
    {
        int actionLevelFor = PlayerController.get().getActionLevelFor(GameIds.Ico_Digging_Power);
        // Immortality is set before any cell is changed, so the player's own explosion does not
        // harm them.
        userActionBombImmortality(player);
        GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX, fieldY + 1);
        GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX, fieldY - 1);
        if (actionLevelFor > 0)
        {
            GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX, fieldY + 2);
            GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX, fieldY - 2);
        }
        if (actionLevelFor > 1)
        {
            GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX, fieldY + 3);
            GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX, fieldY - 3);
        }
        if (actionLevelFor > 2)
        {
            GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX, fieldY + 4);
            GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX, fieldY - 4);
        }
    }

    /// <summary>
    /// Blasts outward from the player's cell: a cross of radius 1, widened to radius 2 at level 1,
    /// the four diagonals at level 2, radius 3 at level 3 and the diagonals at distance 2 at level
    /// 4.
    /// </summary>
    private static void useBomb(Player player, int fieldX, int fieldY)
    {
        int actionLevelFor = PlayerController.get().getActionLevelFor(GameIds.Ico_Digging_Consumption);
        userActionBombImmortality(player);
        GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX + 1, fieldY);
        GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX, fieldY + 1);
        GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX, fieldY - 1);
        GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX - 1, fieldY);
        if (actionLevelFor > 0)
        {
            GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX + 2, fieldY);
            GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX, fieldY + 2);
            GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX, fieldY - 2);
            GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX - 2, fieldY);
        }
        if (actionLevelFor > 1)
        {
            GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX - 1, fieldY + 1);
            GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX - 1, fieldY - 1);
            GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX + 1, fieldY + 1);
            GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX + 1, fieldY - 1);
        }
        if (actionLevelFor > 2)
        {
            GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX + 3, fieldY);
            GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX, fieldY + 3);
            GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX, fieldY - 3);
            GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX - 3, fieldY);
        }
        if (actionLevelFor > 3)
        {
            GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX - 2, fieldY + 2);
            GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX - 2, fieldY - 2);
            GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX + 2, fieldY + 2);
            GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX + 2, fieldY - 2);
        }
    }

    /// <summary>
    /// Starts with a cross of radius 2, then adds the four diagonals at level 1, eight cells two
    /// along and one across at level 2, and radius 3 at level 3.
    /// </summary>
    private static void useMegaBomb(Player player, int fieldX, int fieldY)
    {
        int actionLevelFor = PlayerController.get().getActionLevelFor(GameIds.Ico_Engine_Consumption);
        userActionBombImmortality(player);
        GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX + 1, fieldY);
        GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX, fieldY + 1);
        GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX, fieldY - 1);
        GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX - 1, fieldY);
        GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX + 2, fieldY);
        GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX, fieldY + 2);
        GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX, fieldY - 2);
        GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX - 2, fieldY);
        if (actionLevelFor > 0)
        {
            GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX - 1, fieldY + 1);
            GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX - 1, fieldY - 1);
            GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX + 1, fieldY + 1);
            GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX + 1, fieldY - 1);
        }
        if (actionLevelFor > 1)
        {
            GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX - 2, fieldY + 1);
            GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX - 2, fieldY - 1);
            GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX + 2, fieldY + 1);
            GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX + 2, fieldY - 1);
            GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX - 1, fieldY + 2);
            GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX - 1, fieldY - 2);
            GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX + 1, fieldY + 2);
            GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX + 1, fieldY - 2);
        }
        if (actionLevelFor > 2)
        {
            GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX + 3, fieldY);
            GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX, fieldY + 3);
            GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX, fieldY - 3);
            GameWorldHelper.updateWorldIfNotImmortal(MineralType.MineralExplosion, fieldX - 3, fieldY);
        }
    }

    /// <summary>
    /// Builds a teleport on the player's cell and returns true only when it is placed; each refusal
    /// pauses the game and shows a dialog that resumes it when closed.
    /// </summary>
    private static bool useStationTeleport(Player player, int fieldX, int fieldY)
    {
        if (!PlayerController.world().checkIfWeCanBuildTeleport())
        {
            UIController.getUI().pauseGame();
            DialogUtils.showDialogYes(delegate
            {
                UIController.getUI().resumeGame();
            }, TORVOROLoc.Get("dialog_cant_build_more_teleports"));
            return false;
        }
        // The cap is 2 plus 2 for each level of Ico_Capacity_Items, so level 1 allows 4 teleports.
        int extraTeleports = PlayerController.get().getActionLevelFor(GameIds.Ico_Capacity_Items) * 2;
        int maxTeleports = extraTeleports + 2;
        int numberOfBuildedTeleports = PlayerController.world().getNumberOfBuildedTeleports();
        if (maxTeleports <= numberOfBuildedTeleports)
        {
            UIController.getUI().pauseGame();
            DialogUtils.showDialogYes(delegate
            {
                UIController.getUI().resumeGame();
            }, TORVOROLoc.Get("dialog_cant_build_need_to_upgrade_teleports"));
            return false;
        }
        if (GameWorldHelper.getWorld(fieldX, fieldY) != MineralType.MineralEmpty)
        {
            UIController.getUI().pauseGame();
            DialogUtils.showDialogYes(delegate
            {
                UIController.getUI().resumeGame();
            }, TORVOROLoc.Get("dialog_cant_build_teleport_place_is_not_empty"));
            return false;
        }
        // The world registers the teleport only when the cell update succeeds, and it receives the
        // y coordinate with its sign flipped.
        if (GameWorldHelper.updateWorld(MineralType.MineralTeleport, fieldX, fieldY))
        {
            PlayerController.world().buildTeleportIfCan(fieldX, -fieldY);
            return true;
        }
        return false;
    }

    /// <summary>
    /// The teleport's behaviour is set by the Ico_Life_Max level: 0 sends the player to a random
    /// place, 1 to the nearest base or teleport, 2 and up opens a destination dialog.
    /// </summary>
    private static void useTeleport(Player player, int fieldX, int fieldY)
    {
        int actionLevelFor = PlayerController.get().getActionLevelFor(GameIds.Ico_Life_Max);
        if (actionLevelFor == 0)
        {
            PlayerController.get().useActionForId(GameIds.ActionTeleport);
            // The integer overload of Random.Range leaves out its upper bound, so x runs from 5 to
            // xSize - 1 and y from 1 to 3.
            float x = UnityEngine.Random.Range(5, PlayerController.world().xSize);
            float y = UnityEngine.Random.Range(1, 4);
            InGameController.get().teleportPlayerToCoordinates(x, y);
        }
        else if (actionLevelFor == 1)
        {
            PlayerController.world().checkIfWeCanBuildTeleport();
            PlayerController.get().useActionForId(GameIds.ActionTeleport);
            Vector3 nearestBaseOrTeleport = BaseControllerScript.getNearestBaseOrTeleport(player.transform.position);
            InGameController.get().teleportPlayerToCoordinates(nearestBaseOrTeleport.x, nearestBaseOrTeleport.y);
        }
        else if (actionLevelFor >= 2)
        {
            UIController.getUI().pauseGame();
            TeleportGUI.create(delegate (int dialogId, TORVORODialogButtonType dialog)
            {
                // The charge is spent only when the player confirms, but the game resumes
                // whichever button closes the dialog.
                if (dialog == TORVORODialogButtonType.DialogOK)
                {
                    PlayerController.get().useActionForId(GameIds.ActionTeleport);
                }
                UIController.getUI().resumeGame();
            }).onShow();
        }
    }

    /// <summary>
    /// Places a wooden holder on the player's cell if it is empty; otherwise it pauses the game,
    /// shows a dialog and returns false.
    /// </summary>
    private static bool useWoodenHolder(int fieldX, int fieldY)
    {
        if (GameWorldHelper.getWorld(fieldX, fieldY) != MineralType.MineralEmpty)
        {
            UIController.getUI().pauseGame();
            DialogUtils.showDialogYes(delegate
            {
                UIController.getUI().resumeGame();
            }, TORVOROLoc.Get("dialog_cant_build_holder_place is not empty"));
            return false;
        }
        return GameWorldHelper.updateWorld(MineralType.MineralWoodHolder, fieldX, fieldY);
    }
    #endregion

    #region Checks if user may do the things

    /// <summary>
    /// Decides whether a cell of this type can be dug; a golden-drill charge is checked first and
    /// lets the hard and stone types through as well.
    /// </summary>
    public static bool userCanDig(MineralType mineralType)
    {
        int aura = PlayerController.get().getAura(GameIds.ActionGoldenDrill);
        if (aura > 0)
        {
            // A charge is spent on every call while charges remain, even when the cell would be
            // diggable without the drill.
            PlayerController.get().setAura(GameIds.ActionGoldenDrill, aura - 1);
            ConsoleUtils.onPlayText(TORVOROLoc.Get("console_used_golden_drill"), Color.yellow);
            if (mineralType == MineralType.MineralHardToDestroy_1 || mineralType == MineralType.MineralHardToDestroy_2 || mineralType == MineralType.MineralHardToDestroy_AlmostDestroyed_1 || mineralType == MineralType.MineralHardToDestroy_AlmostDestroyed_2 || mineralType == MineralType.MineralStone_0 || mineralType == MineralType.MineralExplosionStone_0 || mineralType == MineralType.MineralExplosionStone_1)
            {
                return true;
            }
        }
        // Relies on enum order: every effect state from digging through empty counts as diggable.
        if (mineralType >= MineralType.MineralDigging && mineralType <= MineralType.MineralEmpty)
        {
            return true;
        }
        // Like the range above, this relies on every mineral and treasure type being declared
        // between these two values.
        if (mineralType >= MineralType.Mineral_0 && mineralType <= MineralType.Mineral_Special_Treasure_6)
        {
            return true;
        }
        if (mineralType == MineralType.MineralMine_0 || mineralType == MineralType.MineralMine_1 || mineralType == MineralType.MineralWater_0)
        {
            return true;
        }
        if (mineralType == MineralType.MineralGroundOnly)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Repeats the checks that executeActionWithId makes for each action, without changing any
    /// state, so the two switches must be kept in step.
    /// </summary>
    public static bool canPlayerMakeAnAction(Player playerToCheck, GameIds item)
    {
        if (playerToCheck == null || playerToCheck.isPlayerDead())
        {
            return false;
        }
        bool playerMayDoAction = playerToCheck.checkIfPlayerMayDoAction();
        switch (item)
        {
            case GameIds.ActionDynamite:
            case GameIds.ActionBomb:
            case GameIds.ActionMegaBomb:
                // In boss mode bombs are allowed even when the player may not act, matching
                // executeActionWithId, which spends the charge without a blast there.
                if (!BossCageController.isBossMode() && !playerMayDoAction)
                {
                    return false;
                }
                return true;
            case GameIds.ActionWoodenHoler:
            case GameIds.ActionMetalHolder:
            case GameIds.ActionTeleport:
            case GameIds.ActionStationTeleport:
                if (playerMayDoAction)
                {
                    return true;
                }
                return false;
            case GameIds.ActionLaser:
            case GameIds.ActionGoldenDrill:
            case GameIds.ActionArmorGas:
            case GameIds.ActionArmorIce:
            case GameIds.ActionArmorLawa:
            case GameIds.ActionArmorWater:
            case GameIds.ActionArmorExplosion:
            case GameIds.ActionArmorHit:
                if (playerMayDoAction)
                {
                    return true;
                }
                return false;
            case GameIds.ActionRepairTools:
            case GameIds.ActionHugeRepairTools:
            case GameIds.ActionFuel:
            case GameIds.ActionHugeFuel:
                // Refills and repairs are allowed whenever the player is alive.
                return true;
            default:
                return false;
        }
    }
    #endregion

    /// <summary>
    /// Floods the cell and its left and right neighbours, each of which can spread further through
    /// _updateFieldAfterWater.
    /// </summary>
    public static void updateFieldWater(int fieldX, int fieldY)
    {
        _updateFieldAfterWater(fieldX, fieldY, 0);
        _updateFieldAfterWater(fieldX - 1, fieldY, 0);
        _updateFieldAfterWater(fieldX + 1, fieldY, 0);
    }

    /// <summary>
    /// The centre cell is filled without spreading, while the three cells in row fieldY - 1 spread.
    /// </summary>
    public static void updateFieldHorizontallyWater(int fieldX, int fieldY)
    {
        updateFieldAfterWater(fieldX, fieldY);
        _updateFieldAfterWater(fieldX, fieldY - 1, 0);
        _updateFieldAfterWater(fieldX - 1, fieldY - 1, 0);
        _updateFieldAfterWater(fieldX + 1, fieldY - 1, 0);
    }

    /// <summary>
    /// Spreads water to the left, right and fieldY - 1 neighbours of every cell that was filled;
    /// calls with lvl 0 to 5 can fill a cell, so the water reaches at most five steps beyond the
    /// first cell.
    /// </summary>
    private static void _updateFieldAfterWater(int fieldX, int fieldY, int lvl)
    {
        // Spreading stops at any cell that was not turned into water.
        if (!updateFieldAfterWater(fieldX, fieldY))
        {
            return;
        }
        if (lvl > 4)
        {
            return;
        }
        lvl++;
        FactorySound.factory().playWaterHit();
        _updateFieldAfterWater(fieldX - 1, fieldY, lvl);
        _updateFieldAfterWater(fieldX + 1, fieldY, lvl);
        _updateFieldAfterWater(fieldX, fieldY - 1, lvl);

    }

    /// <summary>
    /// Turns an empty or death cell into water and returns true; lava becomes stone and other
    /// effect states become bare ground, both returning false so the water stops there.
    /// </summary>
    private static bool updateFieldAfterWater(int fieldX, int fieldY)
    {
        MineralType world = GameWorldHelper.getWorld(fieldX, fieldY);
        if (world == MineralType.MineralEmpty || world == MineralType.MineralDeath)
        {
            GameWorldHelper.updateWorld(MineralType.MineralWater_0, fieldX, fieldY);
            return true;
        }
        if (world == MineralType.MineralLawa_0 || world == MineralType.MineralLawa_1)
        {
            GameWorldHelper.updateWorld(MineralType.MineralStone_0, fieldX, fieldY);
        }
        else if (world >= MineralType.MineralDigging && world <= MineralType.MineralEmpty)
        {
            GameWorldHelper.updateWorld(MineralType.MineralGroundOnly, fieldX, fieldY);
        }
        return false;
    }

    /* Method for getting the number of levels of some upgrade */
    public static int getMaxCountForUpgrade(GameIds updateID, DiggerData dd)
    {
        switch (updateID)
        {
            /* Section of diggers */
            case GameIds.Ico_Digging_Power:
                return dd.level_digging_power.Length;
            case GameIds.Ico_Digging_Consumption:
                return dd.level_digging_consumption.Length;
            case GameIds.Ico_Digging_Speed:
                return dd.level_digging_speed.Length;
            case GameIds.Ico_Engine_Consumption:
                return dd.level_engine_consumption.Length;
            case GameIds.Ico_Engine_Fly_Speed:
                return dd.level_engine_fly_speed.Length;
            case GameIds.Ico_Engine_Drive_Speed:
                return dd.level_engine_drive_speed.Length;
            case GameIds.Ico_Fuel_Max:
                return dd.level_fuel.Length;
            case GameIds.Ico_Life_Max:
                return dd.level_life.Length;
            case GameIds.Ico_Capacity_Items:
                return dd.level_capacity_items.Length;
            case GameIds.Ico_Capacity_Minerals:
                return dd.level_capacity_minerals.Length;

            /* Section of armors for user */
            case GameIds.Ico_Other_Refresh_Time:
                return dd.level_other_refresh_time.Length;
            case GameIds.Ico_Armor_Gas:
                return dd.level_armor_gas.Length;
            case GameIds.Ico_Armor_Ice:
                return dd.level_armor_ice.Length;
            case GameIds.Ico_Armor_Water:
                return dd.level_armor_water.Length;
            case GameIds.Ico_Armor_Lawa:
                return dd.level_armor_lawa.Length;
            case GameIds.Ico_Armor_Explosion:
                return dd.level_armor_explosions.Length;
            case GameIds.Ico_Armor_Hit:
                return dd.level_armor_hit.Length;

            /* Section of prices for user */
            case GameIds.Ico_Better_Prices:
                return dd.level_lower_items_price.Length;
            case GameIds.Ico_Better_Mineral_Price:
                return dd.level_better_mieral_price.Length;
            case GameIds.Ico_Regeneration:
                return dd.level_regeneration.Length;
            case GameIds.Ico_Map_Range:
                return dd.level_map_range.Length;
            case GameIds.Ico_GPS_Range:
                return dd.level_gps_range.Length;
        }
        return 0;
    }

    /// <summary>
    /// Shows one icon per upgrade level, marks the levels already bought and disables the levels
    /// above the cap for the digger's current level.
    /// </summary>
    public static void showUserLevelsProgress(int diggerID, GameIds upgradeID, IcoOneLvlScript[] levelOne)
    {
        PlayerDiggerSettings playerDiggerSettings = GC.digger(diggerID);
        int levelFor = playerDiggerSettings.getLevelFor(upgradeID);
        int currentLevel = playerDiggerSettings.getCurrentLevel();
        // With no config entry the cap is 99, so no icon is disabled.
        int diggerLevelCap = TORVORO.data().getIArrayValue("maxLevelOfUpdateDependsOnDiggerLevel", currentLevel, 99);
        // One fewer icon than the maximum level is shown; with a maximum of 6, icons 0 to 4 are
        // visible and the rest are hidden.
        int shownLevels = playerDiggerSettings.getMaxLevelFor(upgradeID) - 1;
        for (int i = 0; i < levelOne.Length; i++)
        {
            if (i >= shownLevels)
            {
                levelOne[i].gameObject.SetActive(false);
                continue;
            }
            levelOne[i].gameObject.SetActive(true);
            // With a level of 2, icons 0 and 1 are marked as bought.
            if (i < levelFor)
            {
                levelOne[i].refreshAndSelect(true);
            }
            else
            {
                levelOne[i].refreshAndSelect(false);
            }
            // With a cap of 3, icons 3 and up are shown disabled.
            if (i < diggerLevelCap)
            {
                levelOne[i].setAsDisabled(false);
            }
            else
            {
                levelOne[i].setAsDisabled(true);
            }
        }
    }
}
