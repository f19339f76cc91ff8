/*
 * Generates a new world save: one 100 by 1000 byte grid of MineralType codes, filled row by row
 * from top to bottom. newGame builds an instance and calls createLists, which sorts the world
 * part's RandomizerData entries into four lists and sets five roll thresholds. It then calls
 * randomForPartWorld, which rolls each cell against those thresholds and picks from a list. Base
 * pockets, a boss cage and puzzle pieces are then stamped over the random cells in that order.
 * Cells are indexed as y * xSize + x, with y growing with depth.
 */
using UnityEngine;
using System.Collections;

public class WorldRandomizerUtils {
    /// <summary>
    /// The four candidate lists hold RandomizerData and are rebuilt by createLists before any cell
    /// is rolled.
    /// </summary>
    ArrayList mineralList;
    ArrayList treasureList;
    ArrayList obstacleList;
    ArrayList specialList;

    /// <summary>
    /// Roll thresholds for the cell cascade, from highest to lowest; createLists overwrites all
    /// five.
    /// </summary>
    int specialMin = 0;
    int treasureMin = 0;
    int mineralMin;
    int emptyMin;
    int obstacleMin;

    /// <summary>
    /// Creates and fills a SaveWorld for the given world, part, mode and digger. Each id is stored
    /// as a byte, so values above 255 would wrap.
    /// </summary>
    public static SaveWorld newGame(World worldID, int worldPart, MapWorldType mapWorldType, int diggerID)
    {
        SaveWorld activeWorld = new SaveWorld();
        activeWorld.restartData();

        activeWorld.world = (byte)worldID;
        activeWorld.mapWorldType = (byte)mapWorldType;
        activeWorld.diggerSettingsId = (byte)diggerID;
        activeWorld.worldPart = (byte)worldPart;

        WorldRandomizerUtils wru = new WorldRandomizerUtils();
        // Only worldPart selects the WorldData that supplies lists and thresholds; worldID is
        // stored but not used to pick it.
        WorldData wd = GameData.getWorldPartFor(worldPart);
        // createLists must run first, because randomForPartWorld reads the lists and thresholds it
        // sets.
        wru.createLists(wd);
        wru.randomForPartWorld(activeWorld);

        return activeWorld;
    }

    private void randomForPartWorld(SaveWorld activeWorld)
    {
        // Fixed size: 100 columns and 1000 rows, so the grid holds 100000 cells.
        activeWorld.xSize = 100;
        activeWorld.ySize = 1000;

        // Bases are placed before the grid exists, and prepareBasePositions later reads their
        // coordinates.
        activeWorld.randomBases();

        activeWorld.worldArray = new byte[activeWorld.xSize * activeWorld.ySize];

        for (int i = 0; i < activeWorld.worldArray.Length; i++)
        {
            // Row 0 (indices 0–99) is empty and rows 1–3 (indices 100–399) are plain ground.
            if (i < activeWorld.xSize)
            {
                activeWorld.worldArray[i] = (byte)MineralType.MineralEmpty;
            }
            else if (i < activeWorld.xSize * 4)
            {
                activeWorld.worldArray[i] = (byte)MineralType.MineralGroundOnly; 
            }
            else
            {
                int deep = i / activeWorld.xSize;
                // An int in 1–1000, because the int overload of Random.Range excludes the upper
                // bound.
                int rand = Random.Range(1, 1001);

                // The checks cascade from the highest threshold down. With the defaults, 996–1000
                // (5 in 1000) pick special, 988–995 treasure, 821–987 mineral, 751–820 empty,
                // 451–750 obstacle and 1–450 plain ground. A list pick can still fall back to
                // ground.
                if (rand > specialMin)
                {
                    activeWorld.worldArray[i] = getFromList(deep, specialList);
                }
                else if (rand > treasureMin)
                {
                    activeWorld.worldArray[i] = getFromList(deep, treasureList);
                }
                else if (rand > mineralMin)
                {
                    activeWorld.worldArray[i] = getFromList(deep, mineralList);
                }
                else if (rand > emptyMin)
                {
                    activeWorld.worldArray[i] = (byte)MineralType.MineralEmpty;
                }
                else if (rand > obstacleMin)
                {
                    activeWorld.worldArray[i] = getFromList(deep, obstacleList);
                }
                else
                {
                    activeWorld.worldArray[i] = (byte)MineralType.MineralGroundOnly;
                }
            }
        }

        // These steps overwrite cells already rolled, and later steps win where areas overlap.
        prepareBasePositions(activeWorld);
        createBossCage(activeWorld);
        randomPuzzles(activeWorld);
    }

    private void randomPuzzles(SaveWorld activeWorld)
    {
        // Places one Mineral_Special_Treasure_6 cell for each puzzle piece still to unlock, at
        // random.
        int numofpuzzles = GC.game().getNumberOfPuzzleToUnlock(PuzzleAnimalType.PuzzleMamut);
        TORVOROBaseAbstract.i("Number of puzzles to unlock " + numofpuzzles);
        for (int i = 0; i<numofpuzzles; i++)
        {
            // x is in 5–94 and y in 200–994, because the int Range excludes its maximum; the same
            // cell can be picked twice, leaving fewer distinct pieces.
            int x = Random.Range(5,activeWorld.xSize-5);
            int y = Random.Range(200,activeWorld.ySize-5);
            // y is reused to hold the flat grid index.
            y = activeWorld.xSize * y + x;
            activeWorld.worldArray[y] = (byte)MineralType.Mineral_Special_Treasure_6;
        }

    }

    /// <summary>
    /// For each base, clears a 4-wide, 3-tall pocket at and above its teleport row and lays an
    /// immortal floor on the row below it.
    /// </summary>
    private void prepareBasePositions(SaveWorld activeWorld)
    {
        for (int i = 0; i < SaveWorld.BASES; i++)
        {
            BuildData bi = activeWorld.baseBuildings[i];
            int x = bi.baseTeleportX;
            int y = bi.baseTeleportY;

            // In world part 10 only the first base is prepared.
            if (activeWorld.worldPart == 10 && i > 0) return;

            // ustawienie budynku z przodu 2 w prawo przod zrobiony trudny do zniszczenia
            if(i==0)
                GameWorldHelper.mapPreparationUpdate(activeWorld, MineralType.MineralImmortal_Base, x - 1, y + 1);
            // The floor row y + 1 covers columns x-2 to x+1, the same span as the cleared rows.
            GameWorldHelper.mapPreparationUpdate(activeWorld, MineralType.MineralImmortal_Base, x - 2, y + 1);
            GameWorldHelper.mapPreparationUpdate(activeWorld, MineralType.MineralImmortal_Base, x - 1, y + 1);
            GameWorldHelper.mapPreparationUpdate(activeWorld, MineralType.MineralImmortal_Base, x, y + 1);
            GameWorldHelper.mapPreparationUpdate(activeWorld, MineralType.MineralImmortal_Base, x + 1, y + 1);

            //wyczyszczenie wszystkich pozycji
            GameWorldHelper.mapPreparationUpdate(activeWorld, MineralType.MineralBaseEmpty, x - 2, y);
            // Rows y, y-1 and y-2 are set to MineralBaseEmpty across columns x-2 to x+1.
            GameWorldHelper.mapPreparationUpdate(activeWorld, MineralType.MineralBaseEmpty, x - 1, y);
            GameWorldHelper.mapPreparationUpdate(activeWorld, MineralType.MineralBaseEmpty, x, y);
            GameWorldHelper.mapPreparationUpdate(activeWorld, MineralType.MineralBaseEmpty, x + 1, y);

            GameWorldHelper.mapPreparationUpdate(activeWorld, MineralType.MineralBaseEmpty, x - 2, y - 1);
            GameWorldHelper.mapPreparationUpdate(activeWorld, MineralType.MineralBaseEmpty, x - 1, y - 1);
            GameWorldHelper.mapPreparationUpdate(activeWorld, MineralType.MineralBaseEmpty, x, y - 1);
            GameWorldHelper.mapPreparationUpdate(activeWorld, MineralType.MineralBaseEmpty, x + 1, y - 1);

            GameWorldHelper.mapPreparationUpdate(activeWorld, MineralType.MineralBaseEmpty, x - 2, y - 2);
            GameWorldHelper.mapPreparationUpdate(activeWorld, MineralType.MineralBaseEmpty, x - 1, y - 2);
            GameWorldHelper.mapPreparationUpdate(activeWorld, MineralType.MineralBaseEmpty, x, y - 2);
            GameWorldHelper.mapPreparationUpdate(activeWorld, MineralType.MineralBaseEmpty, x + 1, y - 2);

        }

    }
    /// <summary>
    /// Picks one RandomizerData uniformly from the list and returns its type if the roll and depth
    /// allow it; otherwise it returns plain ground. A null or empty list also gives ground.
    /// </summary>
    private byte getFromList(int deep, ArrayList list)
    {
        if (list == null || list.Count == 0)
            return (byte)MineralType.MineralGroundOnly;

        // The int overload gives 0–99, so an entry with avabilityPercent 30 passes for rolls 0–29,
        // a 30% chance.
        float avaibility = Random.Range(0, 100);
        if (list.Count == 1)
        {
            RandomizerData rd = (RandomizerData)list[0];
            // Both depth bounds are exclusive: with fromDepth 10 and toDepth 50, rows 11–49
            // qualify. A failed check returns ground rather than trying another entry.
            if (avaibility < rd.avabilityPercent && rd.fromDepth < deep && rd.toDepth > deep)
            {
                return (byte)rd.typeOfDataForMap;
            }
            else
            {
                return (byte)MineralType.MineralGroundOnly;
            }
        }
        else
        {
            // Each entry has a 1 / Count chance of being tested, which lowers its real share as
            // the list grows.
            int current = Random.Range(0, list.Count);
            RandomizerData rd = (RandomizerData)list[current];
            
            if (avaibility < rd.avabilityPercent && rd.fromDepth < deep && rd.toDepth > deep)
            {
                return (byte)rd.typeOfDataForMap;
            }
            else
            {
                return (byte)MineralType.MineralGroundOnly;
            }
        }
        
    }

    /// <summary>
    /// Sorts the world part's available entries into the four lists and sets the roll thresholds.
    /// </summary>
    private void createLists(WorldData wd)
    {
        mineralList = new ArrayList();
        treasureList = new ArrayList();
        specialList = new ArrayList();
        obstacleList = new ArrayList();

        for (int i = 0; i < wd.availableMinerals.Length; i++)
        {
            RandomizerData rd = wd.availableMinerals[i];

            // Non-mineral entries at Mineral_Special_Treasure_1 or above go to the special list;
            // the rest count as treasure.
            if (rd.isMineral)
                mineralList.Add(rd);
            else if (rd.typeOfDataForMap >= (int)MineralType.Mineral_Special_Treasure_1)
                specialList.Add(rd);
            else
                treasureList.Add(rd);
        }

        for (int i = 0; i < wd.availableObstacles.Length; i++)
        {
            obstacleList.Add(wd.availableObstacles[i]);
        }

        // With no rangeOfTypes the default thresholds apply. Otherwise entries 0–4 are read, so
        // the array needs at least five values, and they should fall from first to last for every
        // band to get rolls.
        if (wd.rangeOfTypes == null)
        {
            specialMin = 995;
            treasureMin = 987;
            mineralMin = 820;
            emptyMin = 750;
            obstacleMin = 450;
        }
        else
        {
            specialMin = wd.rangeOfTypes[0];
            treasureMin = wd.rangeOfTypes[1];
            mineralMin = wd.rangeOfTypes[2];
            emptyMin = wd.rangeOfTypes[3];
            obstacleMin = wd.rangeOfTypes[4];
        }
    }

    /// <summary>
    /// In a boss world, rewrites rows 99 to 111 into a sealed cage and registers boss data. Other
    /// worlds are left unchanged.
    /// </summary>
    private void createBossCage(SaveWorld activeWorld)
    {
        if (!activeWorld.isBossWorld())
            return;

        int hightRidingZone = 100;
        int startBossZone = hightRidingZone + 6;
        int startX = 5;
        int endX = startX + 30;

        // Starts at row 99, index 9900.
        int start = (hightRidingZone- 1) * activeWorld.xSize;

        for (int i = start; i < activeWorld.worldArray.Length; i++)
        {
            int currentPositionY = i / activeWorld.xSize;
            int currentPositionX = i % activeWorld.xSize;

            // Row 99 becomes an immortal wall except column 5, which stays plain ground as the
            // single opening.
            if (currentPositionY <= hightRidingZone - 1)
            {
                if (currentPositionX == startX)
                {
                    activeWorld.worldArray[i] = (byte)MineralType.MineralGroundOnly;
                }
                else
                {
                    activeWorld.worldArray[i] = (byte)MineralType.MineralImmortal_Base;
                }
            }
            else
            {
                // Columns 5 to 35 inclusive are emptied through row 106 and made immortal below
                // it; columns outside that span are immortal.
                if (currentPositionX >= startX && currentPositionX <= endX)
                {
                    if (currentPositionY <= startBossZone )
                    {
                        activeWorld.worldArray[i] = (byte)MineralType.MineralEmpty;
                    }
                    else
                    {
                        activeWorld.worldArray[i] = (byte)MineralType.MineralImmortal_Base;
                    }
                }
                else
                {
                    activeWorld.worldArray[i] = (byte)MineralType.MineralImmortal_Base;
                }

                // The cell that triggers this, column 0 of row 112, is written before the break,
                // so rows 100–111 are fully rewritten.
                if (currentPositionY > startBossZone + 5)
                    break;
            }
        }

        // Boss data is created at column 4, row 98, just left of and above the opening.
        activeWorld.createBossData(startX-1, hightRidingZone-2);
    }

    /// <summary>
    /// Repeats createBossCage's constants, startX 5 and startBossZone 106, so both must change
    /// together.
    /// </summary>
    public static Vector2 getBossCagePosition()
    {
        int hightRidingZone = 100;
        int startBossZone = hightRidingZone + 6;
 
        return new Vector2(5, startBossZone);
    }

    /// <summary>
    /// Returns the fixed offsets 30 and 6 that createBossCage adds to startX and hightRidingZone;
    /// keep them in sync.
    /// </summary>
    public static Vector2 getBossCageSize()
    {
        int endX = 30;

        return new Vector2(endX, 6);
    }
}
