// The engine's part: each build index's root objects with their components, as the scenes hold them.
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Each registration below hands a build index, a scene name and a delegate to
/// SceneManager.setBuilder. Every Engine.spawn call names the object first, followed by strings
/// that list component types and settings in "name = value" form; the returned object's components
/// are then reached through GetComponent.
/// </summary>
public static class Scenes
{
	public static void register()
	{
		SceneManager.setBuilder(0, "Start", delegate {
			Engine.spawn("UI Root", "UIRoot", "UICamera");
			Engine.spawn("GC", "GC", "loadingScreenPanel = [Prefab/Parts/LogoView]", "gameName = digger_machine_2");
			Engine.spawn("Sounds", "TORVOROSoundManager", "FactorySound", "staticSource = 4", "dynamicSource = 4", "child musicSource = AudioSource, loop = true", "sceneMusic = 4");
			Engine.spawn("Sprites", "FactorySprite");
			// Takes the first line of the localization text, trims it, splits it on tabs and drops
			// the first column. For example, a header "key\tEnglish\tGerman" yields ["English",
			// "German"]. That array's length becomes fontForNames on the next line, so this read
			// has to come first.
			string[] languages = Resources.Load<TextAsset>(TORVOROLocalization.RESOURCE_PATH).text.Split('\n')[0].Trim().Split('\t')[1..];
			Engine.spawn("Fonts", "TORVOROFontMgr", "fontForNames = " + languages.Length).GetComponent<TORVOROFontMgr>().languageNames = languages;
			Engine.spawn("Ads", "GameAds", "TORVOROOurAds", "TORVOROChartboost", "TORVOROUnity");
			Engine.spawn("StartSceneController", "StartSceneController");
		});
		SceneManager.setBuilder(1, "City", delegate {
			Engine.spawn("UI Root", "UIRoot", "UICamera");
			// The camera is kept so that CitySC's movableCameraScript can be pointed at its
			// CityMovableCameraScript once CitySC exists.
			GameObject camera = Engine.spawn("Main Camera", "Camera", "CityMovableCameraScript");
			CitySC city = Engine.spawn("CitySC", "CitySC", "counters = [Prefab/Parts/MoneyCounter, Prefab/Parts/DiamondCounter, Prefab/Parts/PillsCounter, Prefab/Parts/WoodCounter]").GetComponent<CitySC>();
			city.movableCameraScript = camera.GetComponent<CityMovableCameraScript>();
			Engine.spawn("StartGameScript", "StartGameScript");
			Engine.spawn("Sprites", "FactoryWorldEarthSprite", "worldMinerals = 31");
			// Spawns one selectable object for every BuildingInMapType value except BuildingNone.
			// Each object is named after the enum value and gets that value as its objectID, so
			// adding an enum member adds an object here.
			foreach (BuildingInMapType building in System.Enum.GetValues(typeof(BuildingInMapType))) {
				if (building != BuildingInMapType.BuildingNone) {
					Engine.spawn(building.ToString(), "SelectableObjectsScript", "BoxCollider2D", "child sprite = SpriteRenderer").GetComponent<SelectableObjectsScript>().objectID = building;
				}
			}
		});
		SceneManager.setBuilder(2, "Game", delegate {
			Engine.spawn("UI Root", "UIRoot", "UICamera");
			Engine.spawn("Sprites", "FactoryWorldEarthSprite", "worldMinerals = 31", "worldTreasures = 15", "worldSpecialTreasures = 7", "worldSpecials = 4", "worldGrounds = 9");
			// The camera is kept so the player, created later, can be set as its follow target and
			// handed to InGameController.
			GameObject camera = Engine.spawn("Main Camera", "Camera", "TORVOROCamera2DFollow", "TORVOROCameraShakeScript");
			Engine.spawn("GameSC", "GameSC", "PhoneSC", "UIController");
			GameWorld world = Engine.spawn("GameWorld", "GameWorld", "oneLineXObj = [Prefab/Game/Field]", "baseContrl = [Prefab/Game/BaseController]").GetComponent<GameWorld>();
			InGameController game = Engine.spawn("InGameController", "InGameController").GetComponent<InGameController>();
			// The player comes from the Resources prefab and not from Engine.spawn. SetParent with
			// false keeps the prefab's local position under InGameController.
			GameObject player = Object.Instantiate(Resources.Load<GameObject>("Prefab/Game/Player1"));
			player.name = "Player1";
			player.transform.SetParent(game.transform, false);
			// The wiring runs only after the world, the game controller, the camera and the player
			// all exist.
			game.gameWorld = world;
			game.onePlayerCamera = camera.GetComponent<Camera>();
			camera.GetComponent<TORVOROCamera2DFollow>().target = player.transform;
			Engine.spawn("BossCage", "BossCageController", "bossStartPos = [Bosses/BossStart]", "fallingStoneStartPos = [Bosses/FallingStonesStart]", "bossPlatform = [Bosses/BossPlatform]");
		});
		SceneManager.setBuilder(3, "Map", delegate {
			Engine.spawn("UI Root", "UIRoot", "UICamera");
			Engine.spawn("Sprites", "FactoryWorldEarthSprite", "worldGrounds = 3", "worldMinerals = 31", "worldTreasures = 15", "worldSpecialTreasures = 7");
			GameObject mapCamera = Engine.spawn("Main Camera", "Camera", "MapMovableCameraScript");
			MapWorld map = Engine.spawn("MapWorld", "MapWorld", "playerObj = [PlayerInMap]").GetComponent<MapWorld>();
			// MapWorld moves the camera's transform, which ties map movement to the view.
			map.movableObject = mapCamera.transform;
			Engine.spawn("MapSC", "MapSC");
		});
	}

	/// <summary>
	/// True only when a CitySC instance exists and the main game state is GameRun.
	/// </summary>
	public static bool cityStarted()
	{
		return CitySC.get() != null && ZalveTixSceneController.mainGameState == ZalveTixStatus.GameRun;
	}
}
