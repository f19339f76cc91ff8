/*
 * Map overlay that shows how far the map's movable object is from the saved digger position, and
 * its depth. Both are refreshed in customUpdate at an updateNumberPerSecond of 10. The stored
 * digger coordinates are halved to give playerPos.
 */
using UnityEngine;

public class MapUI : TORVOROCustomTimeRefreshGUIScript
{
    private int worldOffset = 0;
    private Vector3 playerPos;
    private MapWorld mapPreview;

    public UILabel lToPlayer;
    public UILabel lDeep;
    public UI2DSprite diggerSprite;

    public static MapUI create()
    {
        return create<MapUI>("Panels/Map/MapUI", "MapUI");
    }

    public override void onAwake(TORVOROData data)
    {
        updateNumberPerSecond = 10;
        diggerSprite.sprite2D = PlayerUILoader.loadPlayerSprite(PlayerController.world().diggerSettingsId);
        mapPreview = MapWorld.getMap();
        // Depth offset per world part. For example, part 2 gives 2000, which is subtracted from
        // the displayed depth.
        worldOffset = PlayerController.world().worldPart * 1000;

        playerPos = new Vector3((PlayerController.world().diggerPosX * 0.5f), (PlayerController.world().diggerPosY * 0.5f), 1);
        mapPreview = MapWorld.getMap();
        GC.get().saveGame();
    }

    public void onClickedShowPlayer()
    {
        // The map is looked up again if it was missing. If it is still missing, the click does
        // nothing.
        if (mapPreview == null)
        {
            mapPreview = MapWorld.getMap();
            if (mapPreview == null)
            {
                return;
            }
        }
        mapPreview.showPlayerInCenter();
    }

    public void onClickedCloseMap()
    {
        GC.get().onLoadScene(2, true);
    }

    public void onClickedPause()
    {
        MapSC.get().onClickedPause();
    }

    public override void customUpdate()
    {

        if (mapPreview == null || mapPreview.movableObject == null)
        {
            return;
        }
        lToPlayer.text = TORVOROLoc.Get("mapui_to_player") + ": " + (int)MathUtils.distanceBetweenTwoPoints(mapPreview.movableObject.position, playerPos);

        // Depth is the y position divided by the map box height and truncated toward zero. A value
        // of zero or above shows as unknown. Example: y = -7.5 with a box height of 1.5 in world
        // part 1 gives -5, displayed as -5 - 1000 = -1005.
        int deeph = (int)((mapPreview.movableObject.transform.position.y) / GC.mapBoxSize.y);
        if (deeph >= 0)
        {
            lDeep.text = TORVOROLoc.Get("global_deep") + ": " + TORVOROLoc.Get("global_unknown");
        }
        else
        {
            lDeep.text = TORVOROLoc.Get("global_deep") + ": " + (deeph - worldOffset);
        }
    }

    public Vector3 getPlayerStartPos()
    {
        return playerPos;
    }
}
