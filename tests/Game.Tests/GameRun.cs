// Runs the game as the start program does: a fresh data folder, the scene builders, scene 0, then frames.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class GameRun
{
	public static string dataPath;
	private static string closedProxy;
	private static Microsoft.AspNetCore.Builder.WebApplication server;

	static GameRun()
	{
		TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
		closed.Start();
		closedProxy = "http://127.0.0.1:" + ((IPEndPoint)closed.LocalEndpoint).Port;
		useProxy(closedProxy);
		closed.Stop();
	}

	// The maker's servers' stand-in in this process on a free port, with a folder of its own; every request goes to it until stopServer.
	public static string startServer()
	{
		string folder = Path.Combine(Path.GetTempPath(), "game-tests", "server-" + Guid.NewGuid().ToString("N"));
		server = Server.start(0, folder);
		useProxy(System.Linq.Enumerable.First(server.Urls));
		return folder;
	}

	public static void stopServer()
	{
		waitForChecks();
		server.StopAsync().Wait();
		server.DisposeAsync().AsTask().Wait();
		server = null;
		useProxy(closedProxy);
		TORVOROConst.isInternetConnection = false;
	}

	// Every request of the game goes through this proxy on this machine; by default a port where nothing listens.
	public static void useProxy(string url)
	{
		WebProxy proxy = new WebProxy(url);
		HttpClient.DefaultProxy = proxy;
		WebRequest.DefaultWebProxy = proxy;
	}

	// The game's internet check runs on a thread of its own; no frame is needed for it to end.
	public static void waitForChecks()
	{
		System.Threading.Thread.Sleep(50);
		System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
		while (TORVOROConst.isChecking && clock.ElapsedMilliseconds < 10000) {
			System.Threading.Thread.Sleep(5);
		}
		Assert.False(TORVOROConst.isChecking, "the internet check did not end");
	}

	// As a check that has just found the internet: the game's throttled checks then wait their 100 s.
	public static void goOnline()
	{
		waitForChecks();
		TORVOROConst.isInternetConnection = true;
		PlayerPrefs.SetInt("lastInternetCheck", TORVOROUtils.getTimeInSecondsAsInt());
	}

	public static void reset()
	{
		waitForChecks();
		UM_InAppPurchaseManager.Client.ClearPurchasesByTest();
		TORVOROGuiPanelInterface.destroyAllIfExist();
		Engine.reset();
		dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Application.setDataPath(dataPath);
		TORVOROConst.gameSavePath = dataPath + "/";
		GameData.diggersArray.Clear();
		GameData.actionsArray.Clear();
		GameData.rewardsArray.Clear();
		GameData.worldPartArray.Clear();
		typeof(PlayerController).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		typeof(TutorialController).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		typeof(FactoryWorldEarthSprite).GetField("_world", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		ZalveTixSceneController.mainGameState = ZalveTixStatus.GameNone;
		TORVOROConst.isClosing = false;
		GC.setCityDigger(GameProgress.START_DIGGER);
		Engine.realTime = true;
	}

	// A restart (newData false) first quits the running game, as the start program ends.
	public static void startCity(bool newData = true)
	{
		string keep = dataPath;
		if (!newData) {
			Engine.quit();
		}
		reset();
		if (!newData) {
			dataPath = keep;
			Application.setDataPath(keep);
		}
		Scenes.register();
		SceneManager.LoadScene(0);
		Assert.True(runUntil(Scenes.cityStarted, 600), "the city did not start");
	}

	public static bool runUntil(Func<bool> condition, int maxFrames = 300)
	{
		for (int n = 0; n < maxFrames; n++) {
			if (condition()) {
				return true;
			}
			Engine.runFrame();
		}
		return condition();
	}

	public static void closeTutorial()
	{
		Assert.True(tap(UnityEngine.Object.FindObjectOfType<TORVORODialogBase>(), "btnOK"));
	}

	// A tap as NGUI's camera gives it to the button under the finger: a button that is hidden, or whose collider is off, is not hit.
	public static bool tap(Component view, string buttonName)
	{
		Transform found = System.Array.Find(view.GetComponentsInChildren<Transform>(true), t => t.name == buttonName);
		Assert.True(found != null, view.name + " has no button " + buttonName);
		return tap(found.gameObject);
	}

	// A tap on a button of the city panel, and the panel it opened.
	public static T openFromCity<T>(string button) where T : TORVOROGuiPanelInterface
	{
		Assert.True(tap(CityGUI.create(), button));
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	public static bool tapTab(TORVOROGuiPanelInterface panel, int tab)
	{
		return tap(panel.tabBar.tabButtons[tab], "tab");
	}

	// A tap on a city building, as the engine sends it to the collider under the finger.
	public static void tapBuilding(BuildingInMapType building)
	{
		GameObject go = GameObject.Find(building.ToString());
		go.SendMessage("OnMouseDown");
		go.SendMessage("OnMouseUp");
		go.SendMessage("OnMouseUpAsButton");
	}

	public static bool tap(GameObject button)
	{
		BoxCollider box = button.GetComponent<BoxCollider>();
		Collider2D collider = button.GetComponent<Collider2D>();
		if (!button.activeInHierarchy || (box == null || !box.enabled) && (collider == null || !collider.enabled)) {
			return false;
		}
		button.SendMessage("OnPress", true);
		button.SendMessage("OnPress", false);
		button.SendMessage("OnClick");
		return true;
	}

	public static T button<T>(Component panel, int id) where T : TORVOROButtonBaseScript
	{
		foreach (T b in panel.GetComponentsInChildren<T>()) {
			if (b.getBtnId() == id) {
				return b;
			}
		}
		return null;
	}

	public static TORVORODialogBase shownDialog(string message)
	{
		return System.Linq.Enumerable.FirstOrDefault(UnityEngine.Object.FindObjectsOfType<TORVORODialogBase>(), dialog => dialog.gameObject.activeInHierarchy && dialog.lMessage.text == message);
	}

	public static bool isShown(string message)
	{
		return shownDialog(message) != null;
	}
}
