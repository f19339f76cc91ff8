// The engine's part: each build index's root objects with their components, as the scenes hold them.
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Scenes
{
	public static void register()
	{
		SceneManager.setBuilder(0, "Start", delegate {
			Engine.spawn("UI Root", "UIRoot", "UICamera");
			Engine.spawn("GC", "GC");
			Engine.spawn("Sounds", "TORVOROSoundManager", "FactorySound", "staticSource = 4", "dynamicSource = 4");
			Engine.spawn("Sprites", "FactorySprite");
			Engine.spawn("Fonts", "TORVOROFontMgr");
			Engine.spawn("Ads", "GameAds", "TORVOROOurAds");
			Engine.spawn("StartSceneController", "StartSceneController");
		});
		SceneManager.setBuilder(1, "City", delegate {
			Engine.spawn("UI Root", "UIRoot", "UICamera");
			GameObject camera = Engine.spawn("Main Camera", "Camera", "CityMovableCameraScript");
			CitySC city = Engine.spawn("CitySC", "CitySC", "counters = [MoneyCounter, DiamondCounter, PillsCounter, WoodCounter]").GetComponent<CitySC>();
			city.movableCameraScript = camera.GetComponent<CityMovableCameraScript>();
			Engine.spawn("StartGameScript", "StartGameScript");
		});
		SceneManager.setBuilder(2, "Game", delegate {
			Engine.spawn("UI Root", "UIRoot", "UICamera");
			Engine.spawn("Sprites", "FactoryWorldEarthSprite");
			Engine.spawn("GameSC", "GameSC", "PhoneSC", "InGameController", "UIController");
		});
		SceneManager.setBuilder(3, "Map", delegate {
			Engine.spawn("UI Root", "UIRoot", "UICamera");
			Engine.spawn("Sprites", "FactoryWorldEarthSprite");
			Engine.spawn("MapSC", "MapSC", "MapWorld");
		});
	}

	public static bool cityStarted()
	{
		return CitySC.get() != null && ZalveTixceneController.mainGameState == ZalveTixtatus.GameRun;
	}
}
