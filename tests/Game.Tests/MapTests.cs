/*
 * Opens the world map, scene 3, from a running mining game or directly from a new game, and checks
 * what it shows. The tests cover the navigation compass, the camera centred on the digger, how the
 * map level decides each cell's sprite, and how far the camera can be dragged. openMapOfNewGame
 * lets a test change the saved world before the map scene loads, so the map is built from the
 * changed data. Waits use GameRun.runUntil with a condition that is never true to simply run a
 * fixed number of frames.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MapTests
{
	private static bool mapStarted()
	{
		// The map counts as started only when MapSC exists, scene 3 is active and the main game
		// state is GameRun.
		return MapSC.get() != null && SceneManager.GetActiveScene().buildIndex == 3 && ZalveTixSceneController.mainGameState == ZalveTixStatus.GameRun;
	}

	private static void openMapOfNewGame(System.Action<SaveWorld> change = null, int worldPart = 0)
	{
		GameRun.startCity();
		PlayerController.get().newGame((World)0, worldPart, MapWorldType.single_normal, 0);
		if (change != null) {
			change(PlayerController.world());
		}
		GC.get().onLoadScene(3, true);
		// After the map starts, three more frames run before the tests read it.
		Assert.True(GameRun.runUntil(mapStarted, 120), "the map did not start");
		GameRun.runUntil(() => false, 3);
	}

	private static BtnNavigationScript navigationButton(int id)
	{
		// Opens the navigation panel from the game UI and returns the button with the given id.
		Assert.True(MiningRun.tap("btnNavigation"));
		return GameRun.button<BtnNavigationScript>(NavigationGUI.create(), id);
	}

	[Fact]
	public void aBoughtCompassPointsToTheNearestBaseToBuildUntilTheDiggerArrives()
	{
		MiningRun.startGame();
		SaveWorld world = PlayerController.world();
		int x0 = world.baseBuildings[0].baseTeleportX;
		// Base 1 is moved six fields to the right of base 0 on the surface, so the compass
		// distance reads 6.
		world.baseBuildings[1].baseTeleportX = x0 + 6;
		world.baseBuildings[1].baseTeleportY = 0;
		// changeValueFor adds a delta; adding 600 minus the balance leaves exactly 600.
		GUtils.changeValueFor(GameIds.Ico_Coins, 600 - GC.game().money);

		BtnNavigationScript locked = navigationButton(1);
		Assert.True(locked.objLock.activeSelf);
		// The locked compass cannot be bought and charges nothing.
		Assert.False(GameRun.tap(locked, "objNormal"));
		Assert.Equal(600, GC.game().money);
		Assert.True(GameRun.tap(GameRun.button<BtnNavigationScript>(NavigationGUI.create(), 0), "objNormal"));
		// Compass 0 costs 500: 600 − 500 = 100. The panel closes after the purchase.
		Assert.Equal(100, GC.game().money);
		Assert.False(NavigationGUI.create().gameObject.activeSelf);
		Assert.True(GameRun.runUntil(() => world.compasType == CompasType.compasBuildBase, 30));

		PlayerNavigationScript compass = UIController.getUI().getGameUI().GetComponent<PlayerNavigationScript>();
		Assert.True(GameRun.runUntil(() => compass.childWithArrow.activeSelf, 30));
		Assert.True(GameRun.runUntil(() => compass.tvDistance.text == "6", 30));
		BtnNavigationScript working = navigationButton(0);
		Assert.False(GameRun.tap(working, "objNormal"));
		// While the compass works, objNormal takes no tap. objWorking asks whether to stop it, and
		// NO keeps it running.
		Assert.True(GameRun.tap(working, "objWorking"));
		Assert.True(GameRun.tap(GameRun.shownDialog(TORVOROLoc.Get("navigationui_dialog_title")), "btnNO"));
		Assert.Equal(CompasType.compasBuildBase, world.compasType);
		Assert.True(GameRun.tap(NavigationGUI.create(), "btnClose"));

		// Reaching base 1 ends the compass and clears the distance text.
		InGameController.get().teleportPlayerTo(x0 + 6, 0);
		Assert.True(GameRun.runUntil(() => world.compasType == CompasType.compasNone, 60));
		Assert.Equal(string.Empty, compass.tvDistance.text);
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void theMapOfTheGameInPlayOpensAroundTheDiggerAndClosesBackToTheGame()
	{
		MiningRun.startGame();
		SaveWorld world = PlayerController.world();
		Assert.True(MiningRun.tap("btnMap"));
		Assert.True(GameRun.runUntil(mapStarted, 120), "the map did not start");
		GameRun.runUntil(() => false, 3);

		MapUI ui = MapSC.get().getMapUI();
		Transform camera = MapWorld.getMap().movableObject;
		Assert.Same(world, PlayerController.world());
		Assert.True(ui.isUIActive());
		// The camera sits at the digger's field coordinates scaled by 0.5.
		Assert.Equal(world.diggerPosX * 0.5f, camera.position.x);
		Assert.Equal(world.diggerPosY * 0.5f, camera.position.y);
		// A digger with no map upgrade uses level_map_range[0] as the drag limit.
		Assert.Equal(GC.diggerData(world.diggerSettingsId).level_map_range[0], MapSC.get().MAP_MAX_DISTANCE);
		Assert.Equal("Depth: Unknown", ui.lDeep.text);
		Assert.Equal("To player: 0", ui.lToPlayer.text);
		Assert.NotNull(MapWorld.getMap().playerObj.GetComponentInChildren<PlayerForUI>());
		// The map shows a figure with PlayerForUI and no DiggerMove.
		Assert.Null(MapWorld.getMap().playerObj.GetComponentInChildren<DiggerMove>());

		Assert.True(GameRun.tap(ui, "btnCloseMap"));
		Assert.True(GameRun.runUntil(() => SceneManager.GetActiveScene().buildIndex == 2 && InGameController.getPlayer() != null && InGameController.getPlayer().isReadyToPlay(), 300), "the game did not come back");
		// Going back to scene 2 keeps the same world object.
		Assert.Same(world, PlayerController.world());
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void theDiggersMapLevelDecidesWhatTheCellsShow()
	{
		int x0 = 0;
		openMapOfNewGame(delegate(SaveWorld world) {
			// The map range is raised to MAP_MINERALS_LVL before the map loads.
			GC.game().getDigger(0).upgradeLevels[(int)GameIds.Ico_Map_Range] = MapWorld.MAP_MINERALS_LVL;
			x0 = world.baseBuildings[0].baseTeleportX;
			// worldArray is stored in rows of xSize, so row 4 starts at 4 * xSize. These five
			// cells lie at y = -4 around the base's teleport x.
			int row = 4 * world.xSize;
			world.worldArray[row + x0 - 2] = (byte)MineralType.Mineral_5;
			world.worldArray[row + x0 - 1] = (byte)MineralType.Mineral_Treasure_0;
			world.worldArray[row + x0] = (byte)MineralType.MineralTeleport;
			world.worldArray[row + x0 + 1] = (byte)MineralType.MineralHardToDestroy_1;
			world.worldArray[row + x0 + 2] = (byte)MineralType.MineralEmpty;
		});

		MapWorld map = MapWorld.getMap();
		Assert.Equal(GC.diggerData(0).level_map_range[MapWorld.MAP_MINERALS_LVL], MapSC.get().MAP_MAX_DISTANCE);
		System.Func<int, int, Sprite> shown = (x, y) => ((MapField)map.getFieldFor(x, y)).fieldSprite.sprite;
		Sprite ground = FactoryWorldEarthSprite.factory().getGround(2);
		// At this level a mineral shows its own sprite, and treasure and teleport show as ground.
		// A hard field shows the obstacle sprite and an empty field shows nothing.
		Assert.Same(FactoryWorldEarthSprite.factory().getMineral(5), shown(x0 - 2, -4));
		Assert.Same(ground, shown(x0 - 1, -4));
		Assert.Same(ground, shown(x0, -4));
		Assert.Same(map.oneLineXObj.obstacleSprite, shown(x0 + 1, -4));
		Assert.Null(shown(x0 + 2, -4));
		// An underground cell shows ground; y = 1, above the surface, shows nothing.
		Assert.Same(ground, shown(x0, -1));
		Assert.Null(shown(x0, 1));
	}

	[Fact]
	public void theDraggedMapStaysInRangeOfTheDiggerAndShowsTheDepthOfItsWorldPart()
	{
		openMapOfNewGame(null, 2);

		MapUI ui = MapSC.get().getMapUI();
		Transform camera = MapWorld.getMap().movableObject;
		Vector3 start = ui.getPlayerStartPos();
		// The camera is put five units below the start, keeping z at -10. The texts below are the
		// ones pinned for part 2 at this spot.
		camera.position = new Vector3(start.x, -5, -10);
		GameRun.runUntil(() => false, 5);
		Assert.Equal("Depth: -2010", ui.lDeep.text);
		Assert.Equal("To player: 5", ui.lToPlayer.text);

		camera.position = new Vector3(start.x + 30, -40, -10);
		GameRun.runUntil(() => false, 15);
		// Dragged far away, the camera is pulled back to MAP_MAX_DISTANCE from the start, compared
		// to 2 decimal places.
		Assert.Equal(MapSC.get().MAP_MAX_DISTANCE, Vector2.Distance(start, camera.position), 2);
		Assert.Equal(-10f, camera.position.z);

		camera.position = new Vector3(start.x, 5, -10);
		GameRun.runUntil(() => false, 2);
		// Dragged above the surface, y is held at 2.
		Assert.Equal(2f, camera.position.y);
	}
}
