/*
 * Points a compass arrow toward a target chosen by the world's compass mode and shows the
 * distance. initPlayerNavigation reads the GPS range from the active digger and builds the
 * treasure list. updateNavigation is then called each update with the player. Base modes pick the
 * closest matching base within twice the GPS range, and item modes scan square rings of map fields
 * outward from the player. When the target is reached or nothing is found, the mode is reset to
 * none and a console message is posted after a delay.
 */
using UnityEngine;
using System;

public class PlayerNavigationScript :MonoBehaviour{
    /// <summary>
    /// Marks "no target" for both the position and the distance; the not-found check tests the
    /// position's x against it.
    /// </summary>
    private static float UNKNOWN = 9999999;
    
    public UILabel tvDistance;
    public GameObject childWithArrow;
    
    private MineralType[] GEMS = new MineralType[] {MineralType.Mineral_Special_Treasure_1, MineralType.Mineral_Special_Treasure_2,MineralType.Mineral_Special_Treasure_3};
    /// <summary>
    /// Filled in initPlayerNavigation. PUZZLE is empty as declared, so a puzzle search returns the
    /// unknown position.
    /// </summary>
    private MineralType[] TREASURE = new MineralType[]{};
    private MineralType[] PUZZLE = new MineralType[]{};
    
    /// <summary>
    /// Defaults used when there is no active digger; otherwise both come from the digger's GPS
    /// level, with the base range twice the GPS range.
    /// </summary>
    private int maxRangeOfGPS = 10;
    private float maxRangeOfBase = 20;
    
    private Vector2 searchingPosition;
    private Vector2 searchingFieldXY;
    /// <summary>
    /// Written by every search and read by the arrival check; 0 is also used as a reset value when
    /// the arrow is toggled.
    /// </summary>
    private float lastDistance;
    
    /**
     * Load setting of actually GPS
     */
    public void initPlayerNavigation()
    {
        childWithArrow.SetActive(false);
        
        WorldData worldData = GameData.getWorldPartFor(PlayerController.world().worldPart);
        int diggerID = PlayerController.world().diggerSettingsId;
        PlayerDiggerSettings pDigger = GC.game().getActiveDigger();
        if(pDigger != null)
        {
            int lvl_gps = GC.game().getActiveDigger().getLevelFor(GameIds.Ico_GPS_Range);
            maxRangeOfGPS = GC.diggerData(diggerID).level_gps_range[lvl_gps];
            maxRangeOfBase = maxRangeOfGPS * 2;
        }
        // The array is sized by the world's treasure count and filled in mineral order with each
        // type from Mineral_Treasure_0 to Mineral_Treasure_14.
        TREASURE = new MineralType[worldData.getAvailableTreasuresCount()];
        int currentID = 0;
        for(int i = 0; i < worldData.availableMinerals.Length; i ++)
        {
            RandomizerData data = worldData.availableMinerals[i];
            if(data.typeOfDataForMap >= (int)MineralType.Mineral_Treasure_0 && data.typeOfDataForMap <= (int)MineralType.Mineral_Treasure_14)
            {
                TREASURE[currentID ++] = (MineralType)(byte)data.typeOfDataForMap;
            }
        }
    }
    
    public void updateNavigation(Player playerToRec)
    {
        if(PlayerController.world().compasType == CompasType.compasNone)
        {
            // The arrow is hidden only once, on the first update after the mode becomes none.
            if(childWithArrow.activeSelf == true)
            {
                lastDistance = 0;
                childWithArrow.SetActive(false);
                tvDistance.gameObject.SetActive(false);
            }
            return;
        }

        countCompas(playerToRec);
    }
    
    private void countCompas(Player playerToRec)
    {
        // Every mode uses 2 as the arrival distance.
        int arrivalDistance = 2;
        CompasType compasType = PlayerController.world().compasType;
        if(compasType == CompasType.compasBuildBase)
        {
            searchingPosition = getNearestBase(playerToRec, tvDistance, false);
        }else if(compasType == CompasType.compasFindNearBase)
        {
            searchingPosition = getNearestBase(playerToRec, tvDistance, true);
        }else if(compasType == CompasType.compasTeleport)
        {
            searchingPosition = getNearestBase(playerToRec, tvDistance, true, true);
        }else if(compasType == CompasType.compasFindTreasure)
        {
            searchingPosition = getNearestItem(TREASURE, playerToRec, tvDistance);
            arrivalDistance = 2;
        }else if(compasType == CompasType.compasFindGems)
        {
            searchingPosition = getNearestItem(GEMS, playerToRec, tvDistance);
            arrivalDistance = 2;
        }else if(compasType == CompasType.compasFindPuzzle)
        {
            searchingPosition = getNearestItem(PUZZLE, playerToRec, tvDistance);
            arrivalDistance = 2;
        }

        // Atan2 gives the direction from player to target in radians; multiplying by 180/π turns
        // it into degrees for the z rotation.
        float angle = Mathf.Atan2((searchingPosition.y - playerToRec.transform.position.y), 
            (searchingPosition.x - playerToRec.transform.position.x)) * 180 / 3.14159F;
        childWithArrow.transform.eulerAngles = new Vector3(0, 0, angle);

        // The search just set lastDistance. A miss leaves it at UNKNOWN, so that case fails this
        // test and reaches the x == UNKNOWN check in the else branch.
        if(Mathf.Abs(lastDistance) < arrivalDistance)
        {
            PlayerController.world().compasType = CompasType.compasNone;
            tvDistance.text = String.Empty;
            TORVOROSyncThread.onPostStart(100, delegate(){
                ConsoleUtils.onPlayNavigationArrived();
            });
        }else
        {
            if((int)(searchingPosition.x) == UNKNOWN)
            {
                PlayerController.world().compasType = CompasType.compasNone;
                tvDistance.text = String.Empty;
                TORVOROSyncThread.onPostStart(200, delegate(){
                    ConsoleUtils.onPlayNavigationCantFind();
                });
                return;
            }
            // Shows the arrow and the label only if they are not yet visible.
            turnOnArrow();
        }
    }
    
    private Vector2 getNearestBase(Player playerObj, UILabel tvDistance, bool shouldBeBuilded,
                                    bool isTeleport = false)
    {
        // Distances start at UNKNOWN so the first base in range replaces it.
        lastDistance = UNKNOWN;
        Vector2 outV = new Vector2(UNKNOWN, UNKNOWN);
        BuildData[] buildsInWorld = PlayerController.world().getBases();
        if(buildsInWorld == null)
        {
            return outV;
        }
        
        for(int i = 0; i < buildsInWorld.Length; i ++)
        {
            BuildData buildLocal = buildsInWorld[i];
            // isTeleport and isBuild must both match. BuildBase looks for unbuilt plain bases,
            // FindNearBase for built plain bases and Teleport for built teleports.
            if(buildLocal == null || buildLocal.isTeleport != isTeleport || buildLocal.isBuild != shouldBeBuilded)
            {
                continue;
            }
            
            Vector2 posBase = buildLocal.getWorldPosition();
            float distance = Vector2.Distance(playerObj.transform.position, posBase);
            
            // Bases beyond twice the GPS range are ignored even if they are the closest.
            if(distance > maxRangeOfBase)
            {
                continue;
            }
            
            if(distance < lastDistance)
            {
                lastDistance = distance;
                outV = posBase;
            }
        }
        if(tvDistance != null)
        {
            tvDistance.text = String.Empty+(int)lastDistance;
        }
        return outV;
    }
    
    private Vector2 getNearestItem(MineralType[] minTypeToFind,Player playerObj, UILabel tvDistance)
    {
        lastDistance = UNKNOWN;
        Vector2 outV = new Vector2(UNKNOWN, UNKNOWN);
        if(minTypeToFind == null || minTypeToFind.Length == 0)
        {
            return outV;
        }

        // The search uses field coordinates, and the result is scaled by worldBoxSize back to
        // world units.
        int pX = playerObj.getPlayerFieldX();
        int pY = playerObj.getPlayerFieldY();
        // Rings are tried from radius 1 up to maxRangeOfGPS - 1, so with 10 the search stops at
        // radius 9. The first ring with a match wins, even if a later ring is nearer in
        // straight-line distance.
        for(int i = 1; i < maxRangeOfGPS; i ++)
        {
            int[] result = checkRange(pX, pY, i, minTypeToFind);
            if(result == null)
            {
                continue;
            }
            outV = new Vector2(GC.worldBoxSize.x * result[0], GC.worldBoxSize.y * result[1] );
            lastDistance = Vector2.Distance(playerObj.transform.position, outV);
            break;   
        }
        
        if(tvDistance != null)
        {
            tvDistance.text = String.Empty+(int)lastDistance;
        }
        return outV;
    }
    
    private void turnOnArrow()
    {
        if(childWithArrow.activeSelf == true)
        {
            return;
        }
        lastDistance = 0;
        childWithArrow.SetActive(true);
        tvDistance.gameObject.SetActive(true);
    }
    
    /// <summary>
    /// Checks only the border of the square at Chebyshev radius range around (pX, pY). For example,
    /// with (5, 5) and range 1, the loops check x 4 to 6 on rows 4 and 6, then (4, 5) and (6, 5).
    /// That covers all eight neighbours, with none checked twice.
    /// </summary>
    private int[] checkRange(int pX, int pY, int range, MineralType[] minTypeToFind)
    {
        int cX = pX - range;
        int cY = pY - range;
        int range2 = range * 2;
        
        int width = cX + range2;
        int height = cY + range2;
        // The top and bottom rows include the corners, so the side columns below run over the rows
        // strictly between them.
        for(int x = cX; x <= width; x ++)
        {
            MineralType minD = GameWorldHelper.getWorld(x, cY);
            if(checkIfContains(minD, minTypeToFind) == true)
            {
                int[] result = {x, cY};
                return result;
            }
            
            minD = GameWorldHelper.getWorld(x, height);
            if(checkIfContains(minD, minTypeToFind) == true)
            {
                int[] result = {x, height};
                return result;
            }
        }
        
        for(int y = cY+1; y < height; y ++)
        {
            MineralType minD = GameWorldHelper.getWorld(cX, y);
            if(checkIfContains(minD, minTypeToFind) == true)
            {
                int[] result = {cX, y};
                return result;
            }
            
            minD = GameWorldHelper.getWorld(width, y);
            if(checkIfContains(minD, minTypeToFind) == true)
            {
                int[] result = {width, y};
                return result;
            }
        }
        
        return null;
    }

    /// <summary>
    /// Linear scan; an empty list never matches.
    /// </summary>
    private bool checkIfContains(MineralType checkingItem, MineralType[] minTypeToFind)
    {
        for(int i = 0; i < minTypeToFind.Length; i ++)
        {
            if(checkingItem == minTypeToFind[i])
            {
                return true;
            }
        }
        return false;
    }
    
}
