/*
 * Drives the small map view, using the MapSmallWorldXY grid and a shared static instance. onAwake
 * reads the map range level, registers the instance, centres the view on the saved digger position
 * and builds a half-size player there. Start centres the view again and starts the map scene after
 * a delay of 50 passed to onPostStart. Tiles are refreshed through refreshField, and the base's
 * per-field update step does nothing here.
 */
using UnityEngine;

/// <summary>
/// Map class: spawns the grid for map(our drilling maze).
/// </summary>
public class MapWorld : MapSmallWorldXY
{
	/// <summary>
	/// Set in onAwake, and read by getMap and getUserMapLevel. getUserMapLevel fails if no map has
	/// woken.
	/// </summary>
	private static MapWorld mapWorldObjGlobal;

	public const int MAP_OBSTACLES_LVL = 1;
	public const int MAP_MINERALS_LVL = 2;
	public const int MAP_TREASURE_LVL = 3;
	public const int MAP_BASE_LVL = 4;
	public const int MAP_TELEPORTS_LVL = 5;
	public const int MAP_SPECIAL_ITEMS_LVL = 6;

	public int userMapLevel;
	
	public Player playerObj = null;
	public BaseControllerScript baseObj = null;

	public override void onRefreshWorldItems()
	{
		// Each item refresh passes the tracked object's position to the base object.
		baseObj.updateBaseData(movableObject.transform.position, movableObject.transform.position.y, true);
	}

	private static RunOnThread js;
	
	private void createMapObjts()
	{
		playerObj = InGameController.createAndAttachPlayerTo(playerObj, 0, PlayerController.world().diggerSettingsId);
        playerObj.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        playerObj.transform.position = movableObject.position;
	}
	
	public void showPlayerInCenter()
	{
	    movableObject.gameObject.SetActive(true);
		// The saved digger position is halved, e.g. digger 10, -20 gives 5, -10, at z = 1.
		movableObject.position = new Vector3(PlayerController.world().diggerPosX * 0.5f,
		                                     PlayerController.world().diggerPosY * 0.5f, 1);

		repositionWorld();
	}
	
	protected override void refreshReplacableField(IReplacebleXYObject ro)
	{
		if (ro == null)
		{
			return;
		}

		MapField mb = (MapField) ro;
	    mb.refreshField();
	}

    protected override void updateActionForReplacableField(IReplacebleXYObject ro)
    {
        // no updates in the small map
    }

	// ===============================================

	public static MapWorld getMap()
	{
		return mapWorldObjGlobal;
	}

	public static int getUserMapLevel()
	{
		return mapWorldObjGlobal.userMapLevel;
	}
	
	private void Start()
	{
		showPlayerInCenter();
        TORVOROThread.onPostStart(GC.get(), 50, delegate
		{
			MapSC.get().startGame();
		});
	}

	public override void onAwake()
	{
		// The map range level is read for digger -1, before the instance is registered.
		userMapLevel = GC.digger(-1).getLevelFor(GameIds.Ico_Map_Range);
		mapWorldObjGlobal = this;
		showPlayerInCenter();
		createMapObjts();
	}
}
