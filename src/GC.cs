/*
 * Holds static grid sizes and the digger shown in the city, and exposes player progress through
 * game(), which is stored in the config. It counts mineral and action statistics into progress
 * arrays. It answers the framework hooks: on init it loads data, then the CSV tables, then the
 * world. It saves config and world before a scene change and when the game goes inactive. Online
 * saves are JSON copies of the progress, and purchases are granted from data-table amounts. The
 * game-start methods prepare PlayerController's world and record worldID before loading the Game
 * scene.
 */
using UnityEngine;
using System;
using System.Text.Json;

/// <summary>
/// The game's manager in scene 0. The player's progress is kept in the config and saved with it by
/// saveConfig; saveGame and loadGame save and load the world in play (PlayerController).
/// </summary>
public class GC : TORVORO
{
	/// <summary>
	/// A world cell is 1 by 1. A map cell, mapBoxSize, is half that size.
	/// </summary>
	public static Vector2 worldBoxSize = new Vector2(1f, 1f);
	public static Vector2 halfWorldBoxSize = new Vector2(0.5f, 0.5f);
	public static Vector2 mapBoxSize = new Vector2(0.5f, 0.5f);

	/// <summary>
	/// This is static and not part of progress, so it lasts between scenes but is not saved.
	/// </summary>
	private static int cityDiggerID = GameProgress.START_DIGGER;
	/// <summary>
	/// System.Text.Json ignores public fields unless IncludeFields is set. Progress keeps its data
	/// in fields; mineralStats, for example, is passed by ref to Array.Resize.
	/// </summary>
	private static readonly JsonSerializerOptions onlineSaveOptions = new JsonSerializerOptions { IncludeFields = true };

	public ToOpenInCityIds needToOpenInCity = ToOpenInCityIds.DEFAULT;
	public int worldID = 0;
	public bool blockControllAfterHit = false;
	public object lockThis = new object();

	public static GC get()
	{
		return (GC)_instance;
	}

	public static GameProgress game()
	{
		return ((GameConfig)conf()).progress;
	}

	/// <summary>
	/// -1 is the digger of the world in play.
	/// </summary>
	public static PlayerDiggerSettings digger(int diggerID)
	{
		// A negative id means the active digger; any other id is looked up directly.
		if (diggerID < 0)
		{
			return game().getActiveDigger();
		}
		return game().getDigger(diggerID);
	}

	public static PlayerDiggerSettings cityDigger()
	{
		return digger(cityDiggerID);
	}

	public static void setCityDigger(int diggerID)
	{
		cityDiggerID = diggerID;
	}

	public static DiggerData diggerData(int diggerID)
	{
		return GameData.getDiggerFor(diggerID);
	}

	// statistics
	private static int statsIndex(MineralType mineral, int world)
	{
		// One block of MINERALS_PER_WORLD entries per world. For example, with 40 per world, world
		// 2 and mineral 5 give index 85. The array grows to index + 1 on demand, so the new counts
		// start at 0.
		int index = world * GameProgress.MINERALS_PER_WORLD + (int)mineral;
		if (index >= game().mineralStats.Length)
		{
			Array.Resize(ref game().mineralStats, index + 1);
		}
		return index;
	}

	public static long getStatsFor(MineralType mineral, int world)
	{
		return game().mineralStats[statsIndex(mineral, world)];
	}

	public static void updateStatsFor(MineralType mineral)
	{
		// Uses the world in play when there is one and falls back to the recorded worldID.
		int world = (PlayerController.world() != null) ? PlayerController.world().world : get().worldID;
		game().mineralStats[statsIndex(mineral, world)]++;
	}

	public static void updateBoughtActionsStatsFor(GameIds actionID)
	{
		int id = GameProgress.actionIndex(actionID);
		// Ids outside 0 to ACTIONS - 1, including a negative actionIndex result, are not counted.
		if (id >= 0 && id < GameProgress.ACTIONS)
		{
			game().boughtActions[id]++;
		}
	}

	public static void updateUsedActionsStatsFor(GameIds actionID)
	{
		int id = GameProgress.actionIndex(actionID);
		if (id >= 0 && id < GameProgress.ACTIONS)
		{
			game().usedActions[id]++;
		}
	}

	// TORVORO
	public override void onAwake()
	{
		saveConfig();
	}

	public override void gameInit()
	{
		// The order matters: global data first, then the CSV tables, which are read with
		// encryptVector, then the saved world.
		loadData();
		CSVDataLoader.loadCSVData(encryptVector);
		PlayerController.get().load();
	}

	public override void startGame()
	{
		// The flag is set even when no StartSceneController exists to start.
		wasAlreadyLoaded = true;
		if (StartSceneController.get() != null)
		{
			StartSceneController.get().startGame();
		}
	}

	public override void checkGifts()
	{
		game().updateAllRewardStates();
		refreshCounters();
	}

	public override void saveGame()
	{
		PlayerController.get().save();
	}

	public override void loadGame()
	{
		PlayerController.get().load();
	}

	public override void showRateAppDialog(AdsDelegateEndAds closeDialogDelegate)
	{
		DialogUtils.showRateAppDialog(closeDialogDelegate);
	}

	public override void showNoInternetDialog()
	{
		DialogUtils.showNoInternetDialog();
	}

	public override void showOKDialog(string message, string title = "", DelegateOnDialogClicked dialogDel = null)
	{
		DialogUtils.showOKDialog(message, title, dialogDel);
	}

	protected override void onSceneWillChange(int newSceneId)
	{
		// Config and world are both saved before the scene is replaced.
		saveConfig();
		saveGame();
	}

	protected override void onSaveOnlineSave()
	{
		if (isPlayerConnected())
		{
			saveOnlineGameState();
		}
	}

	protected override string createLoadingScreenPanel()
	{
		return "Panels/LoadingScreenUI";
	}

	protected override string createLoadingIAPPanel()
	{
		return "Panels/LoadingIAPUI";
	}

	protected override string createLoadingADSPanel()
	{
		return "Panels/LoadingADSUI";
	}

	public override bool areAdsRemoved()
	{
		return !game().areAdsAvailable;
	}

	public override void refreshCounters()
	{
		if (CitySC.get() != null)
		{
			CitySC.get().refreshCounters();
		}
		if (UIController.getUI() != null)
		{
			UIController.getUI().refreshCounters();
		}
	}

	// ZalveTixServices
	protected override void onGameIsInactive(int sceneID)
	{
		saveConfig();
		saveGame();
	}

	protected override bool onGameIsActive(int sceneId)
	{
		// The game counts as active in every state except GamePause.
		return ZalveTixSceneController.mainGameState != ZalveTixStatus.GamePause;
	}

	protected override byte[] getOnlineSave()
	{
		return JsonSerializer.SerializeToUtf8Bytes(game(), onlineSaveOptions);
	}

	protected override bool setOnlineSave(byte[] jsonSave)
	{
		try
		{
			// JSON "null" deserializes to null and is refused. Parse errors are logged and return
			// false. On success the whole progress object is replaced in memory and is not saved
			// here.
			GameProgress loaded = JsonSerializer.Deserialize<GameProgress>(jsonSave, onlineSaveOptions);
			if (loaded == null)
			{
				return false;
			}
			((GameConfig)conf()).progress = loaded;
			return true;
		}
		catch (Exception e)
		{
			TORVOROBaseAbstract.exc(e, "Wrong online save");
			return false;
		}
	}

	// services
	protected override void onConnected()
	{
		LeaderboardsUtils.update();
	}

	protected override void addIAPS()
	{
		addNewInApp(GameData.skiRemoveAds);
		addNewInApp(GameData.skiDiamondsMegaPack);
		foreach (string ski in GameData.skiDiamondsPacks)
		{
			addNewInApp(ski);
		}
		foreach (string ski in GameData.skiMultiSpecialPacks)
		{
			addNewInApp(ski);
		}
	}

	/// <summary>
	/// Called only when the store reports the product bought; grants what it holds.
	/// </summary>
	protected override void onPurchased(string ski, bool wasPurchased)
	{
		// A failed purchase returns before saving or refreshing anything.
		if (!wasPurchased)
		{
			return;
		}
		if (ski == GameData.skiRemoveAds)
		{
			game().areAdsAvailable = false;
		}
		else if (ski == GameData.skiDiamondsMegaPack)
		{
			// The amount comes from the global data. A missing key grants 0.
			GUtils.changeValueFor(GameIds.Ico_Diamonds, TORVORO.data().getInt("diamondMegaPack", 0));
		}
		else if (Array.IndexOf(GameData.skiDiamondsPacks, ski) >= 0)
		{
			// The SKU's position in skiDiamondsPacks selects the amount; "diamonds_pack_2", for
			// example, reads diamondsPacks[2].
			GUtils.changeValueFor(GameIds.Ico_Diamonds, TORVORO.data().getIArrayValue("diamondsPacks", Array.IndexOf(GameData.skiDiamondsPacks, ski), 0));
		}
		else if (Array.IndexOf(GameData.skiMultiSpecialPacks, ski) >= 0)
		{
			// The pack's position picks the table "specialMultiPacks_0" or "_1". Element i of that
			// table goes to kinds[i]. Elements past the fourth are ignored, and a missing table
			// grants nothing.
			int[] pack = TORVORO.data().getIArray("specialMultiPacks_" + Array.IndexOf(GameData.skiMultiSpecialPacks, ski));
			GameIds[] kinds = { GameIds.Ico_Coins, GameIds.Ico_Diamonds, GameIds.Ico_Pills, GameIds.Ico_Wood };
			for (int i = 0; pack != null && i < pack.Length && i < kinds.Length; i++)
			{
				GUtils.changeValueFor(kinds[i], pack[i]);
			}
		}
		saveConfig();
		refreshCounters();
	}

	public void submitScoreFor(string leaderboard, ulong newScore, DelegateOnFinishAction finishDelegate)
	{
		// In an unchecked context the cast turns values above long.MaxValue into negative numbers.
		submitScoreFor(leaderboard, (long)newScore, finishDelegate);
	}

	// game
	public void attachWorld(SceneType sceneType)
	{
		TORVOROBaseAbstract.d("Attaching world to " + sceneType);
		// The world is loaded only when none is in memory, and worldID changes only when a world
		// is then present.
		if (PlayerController.world() == null)
		{
			PlayerController.get().load();
		}
		if (PlayerController.world() != null)
		{
			worldID = PlayerController.world().world;
		}
	}

	public void startNewGame(World worldType, int worldPart, MapWorldType mapType, int diggerID)
	{
		PlayerController.get().newGame(worldType, worldPart, mapType, diggerID);
		worldID = (int)worldType;
		// worldID is set from the chosen world type before the Game scene loads.
		onLoadScene((int)GlobalDefinitions.GameLevels.Game, true);
	}

	public void loadOurGame()
	{
		PlayerController.get().load();
		// load leaves no world when there is nothing to continue; this is logged as a warning and
		// no scene is loaded.
		if (PlayerController.world() == null)
		{
			TORVOROBaseAbstract.w("No world to continue");
			return;
		}
		worldID = PlayerController.world().world;
		onLoadScene((int)GlobalDefinitions.GameLevels.Game, true);
	}

	/// <summary>
	/// The ads controller calls back when its ad is closed or none is shown.
	/// </summary>
	public void showGameAds(AdsDelegateEndAds endAds)
	{
		// When ads are removed or there is no ads controller, endAds runs at once, so the caller's
		// continuation always runs.
		if (areAdsRemoved() || TORVOROAds.ads() == null)
		{
			endAds();
			return;
		}
		// The session is counted and the callback stored before the ad opens, so a close during
		// opening still finds it.
		TORVOROAds.ads().gameSessions++;
		TORVOROAds.ads().delegateEndAds = endAds;
		TORVOROAds.ads().openNormalAds();
	}

	/// <summary>
	/// Leaving a boss fight asks first.
	/// </summary>
	public void checkIfItIsBossMode(Action leave)
	{
		if (!BossCageController.isBossMode())
		{
			leave();
			return;
		}
		DialogUtils.showDialogYesNo(TORVOROLoc.Get("dialog_leave_boss_fight"), TORVOROLoc.Get("global_warning"), delegate(int dialogId, TORVORODialogButtonType dialog)
		{
			// Only the OK button leaves; any other choice stays in the fight.
			if (dialog == TORVORODialogButtonType.DialogOK)
			{
				leave();
			}
		});
	}
}
