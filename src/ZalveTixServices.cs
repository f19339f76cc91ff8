/*
 * Base for the game's mobile services, which subclasses finish with pause and resume hooks and an
 * optional save payload. Online saves go through GooglePlaySavedGamesManager: loadOnlineGameState
 * registers the handlers and asks for the snapshot named gameSaveName, and ActionGameSaveLoaded
 * applies it or falls back to the local config and game. Both paths clear
 * TORVOROConst.isLoadingSaves and report through callLoadDelegate. Leaderboard scores are fetched,
 * optionally filtered by a minimum, and kept for getLeaderboards. The local config is read and
 * written under TORVORO's file lock, and checkForANewData pulls newer data and translation files
 * from a web API and stores them encrypted. gameConfig must be loaded first, because the online
 * save and the data check read it.
 */
using UnityEngine;
using System.Collections;
using AvoEx;
using SA.Common.Pattern;
using System.Net;
using UnityEngine.SceneManagement;
using System.Security.Cryptography;
using NiceJson;
using System;
using System.IO;
using System.Collections.Generic;

public abstract class ZalveTixServices : TORVOROMobileServices
{
    protected static byte[] encryptVector = new byte[] {0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00};
    
    public Texture2D texForSave;

    public string gameSaveName = "Save-Only-Android";
    
	protected TORVOROSavableGameConfig gameConfig;
	protected TORVOROData dataGame = new TORVOROData();

	/// <summary>
	/// Called from OnApplicationPause when the app pauses, with the build index of the active
	/// scene.
	/// </summary>
	protected abstract void onGameIsInactive (int sceneID);
	
	/// <summary>
	/// Called on resume with the active scene's build index; returning false leaves Time.timeScale
	/// at 0.
	/// </summary>
	protected abstract bool onGameIsActive (int sceneId);
	
	/// <summary>
	/// Receives progress text from checkForANewData; does nothing unless a subclass overrides it.
	/// </summary>
	protected virtual void updateStatus (string newStatus)
	{
        
	}

    //ONLINE SAVES
    public override void loadOnlineGameState ()
    {
        TORVOROBaseAbstract.i ("loadOnlineGameState - Net: " + TORVOROConst.isInternetConnection + " IsClosing: " + TORVOROConst.isClosing + " PlayerConnected: " + isPlayerConnected() +
            " WasConnected: " + TORVOROConst.wasConnectedToServices);

        // Any failed condition still clears the loading flag and reports false, so a caller
        // waiting on the load delegate always gets an answer.
        if (!TORVOROConst.isInternetConnection || TORVOROConst.isClosing || !isPlayerConnected() || !TORVOROConst.wasConnectedToServices) {
		TORVOROBaseAbstract.e ("Can't load online game state...");
            TORVOROConst.isLoadingSaves = false;
            callLoadDelegate(false);
		    return;
		}
        
        TORVOROConst.isLoadingSaves = true;
        
		if (gameConfig != null) {
			TORVOROBaseAbstract.i ("(" + gameConfig.saveSync + ")Checking online game save - please wait...");
		}

		try {
            // Each handler is removed before it is added so that it stays registered exactly once,
            // however often a load is started; removing a handler that is not registered does
            // nothing in C#.
            GooglePlaySavedGamesManager.ActionGameSaveResult -= ActionGameSaveResult;
            GooglePlaySavedGamesManager.ActionNewGameSaveRequest -= saveOnlineGameState;
            GooglePlaySavedGamesManager.ActionGameSaveLoaded -= ActionGameSaveLoaded;

            GooglePlaySavedGamesManager.ActionGameSaveResult += ActionGameSaveResult;
            // Also routes the manager's new-save requests to saveOnlineGameState.
            GooglePlaySavedGamesManager.ActionNewGameSaveRequest += saveOnlineGameState;
            GooglePlaySavedGamesManager.ActionGameSaveLoaded += ActionGameSaveLoaded;

            GooglePlaySavedGamesManager.ActionConflict -= ActionConflict;
            GooglePlaySavedGamesManager.ActionConflict += ActionConflict;

            // The result arrives later through ActionGameSaveLoaded; the catch below only covers
            // exceptions thrown during this call.
            SA.Common.Pattern.Singleton<GooglePlaySavedGamesManager>.Instance.LoadSpanshotByName(gameSaveName);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            TORVOROBaseAbstract.w("exception in loadOnlineGameState");
            TORVOROConst.isLoadingSaves = false;
            callLoadDelegate(false);
        }
	}

    private void ActionAvailableGameSavesLoaded(GooglePlayResult res)
    {
        TORVOROBaseAbstract.i ("ActionAvailableGameSavesLoaded - " + res);
        if (res == null || res.IsFailed) {
			TORVOROBaseAbstract.w ("Can't load saves or doesn't exist");
			return;
		}

        if (SA.Common.Pattern.Singleton<GooglePlaySavedGamesManager>.Instance.AvailableGameSaves == null ||
            SA.Common.Pattern.Singleton<GooglePlaySavedGamesManager>.Instance.AvailableGameSaves.Count == 0) {
			TORVOROBaseAbstract.w ("No saves available");
			return;
		}

		GP_SnapshotMeta youngestSave = null;
		foreach (var item in SA.Common.Pattern.Singleton<GooglePlaySavedGamesManager>.Instance.AvailableGameSaves) {
			if (youngestSave == null) { 
				TORVOROBaseAbstract.d ("FIRST " + item.Title + " " + item.LastModifiedTimestamp);
				youngestSave = item;
				continue;
			}
			
			TORVOROBaseAbstract.d ("TIMEP " + youngestSave.LastModifiedTimestamp + " " + item.LastModifiedTimestamp);
			if (youngestSave.LastModifiedTimestamp > item.LastModifiedTimestamp) {
                SA.Common.Pattern.Singleton<GooglePlaySavedGamesManager>.Instance.DeleteSpanshotByName(youngestSave.Title);

				youngestSave = item;
			}
		}

        SA.Common.Pattern.Singleton<GooglePlaySavedGamesManager>.Instance.LoadSpanshotByName(youngestSave.Title);
	}

	/// <summary>
	/// Keeps the snapshot with the later LastModifiedTimestamp. For example, mine at 100 and
	/// conflict at 200 keeps conflict; on a tie the local snapshot is kept.
	/// </summary>
	private void ActionConflict(GP_SnapshotConflict result)
    {
		TORVOROBaseAbstract.e ("Conflict Detected: ");
		GP_Snapshot mine = result.Snapshot;
		GP_Snapshot conflict = result.ConflictingSnapshot;

        GP_Snapshot current = mine;
		if (mine.meta.LastModifiedTimestamp < conflict.meta.LastModifiedTimestamp) {
			current = conflict;
		}

        result.Resolve(current);
	}

    private void ActionGameSaveLoaded(GP_SpanshotLoadResult result)
    {
        // Unregisters itself, so every new load has to go through loadOnlineGameState, which
        // registers it again.
        GooglePlaySavedGamesManager.ActionGameSaveLoaded -= ActionGameSaveLoaded;

        TORVOROBaseAbstract.i ("ActionGameSaveLoaded: " + result.Message);

		// setOnlineSave runs only for a successful result, and its false return also leads to the
		// fallback that reloads the local config and game through TORVORO.instance().
		if (result == null || !result.IsSucceeded || !setOnlineSave (result.Snapshot.bytes))
        {
            TORVOROBaseAbstract.e ("Something went wrong while loading online save...");
            TORVORO.instance().loadConfig();
            TORVORO.instance().loadGame();
            TORVOROConst.isLoadingSaves = false;
            callLoadDelegate(false);

            return;
        }

        TORVOROBaseAbstract.d("ActionGameSaveLoaded - success");
        TORVOROConst.isLoadingSaves = false;
        callLoadDelegate(true);
    }

    private void ActionGameSaveResult(GP_SpanshotLoadResult result)
    {
        // In release builds the save result is ignored entirely; it is only logged in other
        // builds.
        if (TORVOROConst.isRelease) {
            return;
        }

        TORVOROBaseAbstract.d ("ActionGameSaveResult: " + result.Message);
		if (result.IsSucceeded) {
			TORVOROBaseAbstract.d ("Games Saved: " + result.Snapshot.meta.Title + " " + result.Snapshot.stringData);
		} else {
			TORVOROBaseAbstract.d ("Games Save Failed");
		}
	}

	public override void saveOnlineGameState ()
    {
        TORVOROBaseAbstract.i("saveOnlineGameState - Net: " + TORVOROConst.isInternetConnection + " IsClosing: " + TORVOROConst.isClosing + " PlayerConnected: " + isPlayerConnected() +
			" WasConnected: " + TORVOROConst.wasConnectedToServices);

		// Unlike the load path, a refused save does not call the load delegate; it only clears
		// isLoadingSaves.
		if (!TORVOROConst.isInternetConnection || TORVOROConst.isClosing || !isPlayerConnected() || !TORVOROConst.wasConnectedToServices) {
			TORVOROBaseAbstract.e ("Can't save online game state");
            TORVOROConst.isLoadingSaves = false;
			return;
		}

        try
        {
            // A null gameConfig throws here, and the bare catch turns that into a warning log.
            byte[] saveBytes = getNewOnlineSaveArray(gameConfig.saveSync);

            TORVOROBaseAbstract.i ("(" + gameConfig.saveSync + ")Saving data... please wait (" + saveBytes + ")");

            // The description carries the sync counter and the local time as month/day/year with a
            // 24-hour hour.
            string description = "(v" + gameConfig.saveSync + ")Modified data at: " + DateTime.Now.ToString("MM/dd/yyyy H:mm:ss");

            // gameConfig.saveSync is passed both inside the description and as the last argument.
            Singleton<GooglePlaySavedGamesManager>.Instance.CreateNewSnapshot(gameSaveName, description, texForSave, saveBytes, gameConfig.saveSync);
        }
        catch {
            TORVOROBaseAbstract.w ("exception in saveOnlineGameState");
        }
	}

    /// <summary>
    /// By default the payload is getOnlineSave(); subclasses can override this to build it from
    /// saveSync.
    /// </summary>
    protected virtual byte[] getNewOnlineSaveArray(long saveSync)
    {
        return getOnlineSave();
    }

	//LOCAL SAVES
	private void OnApplicationPause (bool pause)
    {
		// On pause, time is frozen before the subclass is told, so nothing advances while it
		// handles the pause.
		if (pause) {
			Time.timeScale = 0;
			onGameIsInactive (SceneManager.GetActiveScene ().buildIndex);
		} else {
            // On resume, the internet check runs before onGameIsActive, so the subclass sees an
            // up-to-date connection state; time resumes only if the subclass returns true.
            TORVORO.checkInternetConnection();

            if (onGameIsActive (SceneManager.GetActiveScene ().buildIndex)) {
				Time.timeScale = 1;
			}
		}
	}

    //LEADERBOARDS
    private List<UM_Score> leaderboardScoreList = null;
    /// <summary>
    /// Stays empty until downloadLeaderboardsFor passes its checks, and ActionScoresListLoaded
    /// rejects every result while it is empty.
    /// </summary>
    private string mLeaderboardName = string.Empty;
    /// <summary>
    /// 0 turns the score filter off.
    /// </summary>
    private long minHighscoreToCut = 0;

    /// <summary>
    /// Null until a load succeeds; returns the stored list itself, not a copy.
    /// </summary>
    public List<UM_Score> getLeaderboards()
    {
        return leaderboardScoreList;
    }

    private void ActionScoresListLoaded(UM_LeaderboardResult result)
    {
        try
        {
            if (result.IsFailed || mLeaderboardName.Length == 0)
        {
            TORVOROBaseAbstract.e("Can't load leaderboards...");
            return;
        }

        // The scores come from the board's own list, not from the result object. If GetLeaderboard
        // gives null, the call below throws, the catch logs it, and the previous list is kept.
        UM_Leaderboard board = Singleton<UM_GameServiceManager>.Instance.GetLeaderboard(mLeaderboardName);
        leaderboardScoreList = board.GetScoresList(UM_TimeSpan.ALL_TIME, UM_CollectionType.GLOBAL_TOP);

        if (leaderboardScoreList != null && minHighscoreToCut > 0)
        {
            List<UM_Score> newScore = new List<UM_Score>();

            foreach (UM_Score us in leaderboardScoreList)
            {
                // Only strictly higher scores are kept: with a minimum of 100, a score of 100 is
                // dropped and 101 stays. Null entries are dropped only when this filter runs.
                if (us != null && us.LongScore > minHighscoreToCut)
                {
                    newScore.Add(us);
                }
            }

            leaderboardScoreList = newScore;
        }

        // The per-score dump only runs outside release builds.
        if (!TORVOROConst.isRelease && leaderboardScoreList != null) {
            for (int i = 0; i < leaderboardScoreList.Count; i++)
            {
                UM_Score score = leaderboardScoreList[i];
                string photoExists = "YES";

                if (score.Player.SmallPhoto == null) {
                    photoExists = "NO";
                }

                TORVOROBaseAbstract.d ("SCORE: " + score.Player.Name + "(" + score.Player.PlayerId + ") - " + score.LongScore + "\nPHOTO EXIST: " + photoExists);
            }
        }
        } catch(Exception e) {
            TORVOROBaseAbstract.e("Error in downloading leaderboards...");
            Debug.LogException (e);
        }
    }

    public void downloadLeaderboardsFor(string leaderboardName, long minHighscore)
    {
        try
        {
            // The minimum is stored even when the checks below return early, so it applies to the
            // next results that arrive.
            minHighscoreToCut = minHighscore;
            if (!TORVOROConst.isInternetConnection || !isPlayerConnected())
            {
                TORVOROBaseAbstract.w("No internet connection or player is not connected");
                return;
            }

            mLeaderboardName = leaderboardName;

            UM_GameServiceManager.ActionScoresListLoaded -= ActionScoresListLoaded;
            UM_GameServiceManager.ActionScoresListLoaded += ActionScoresListLoaded;
            // Asks for up to 30 player-centred scores; ActionScoresListLoaded then reads the
            // board's all-time global list.
            Singleton<UM_GameServiceManager>.Instance.LoadPlayerCenteredScores(leaderboardName, 30, UM_TimeSpan.ALL_TIME, UM_CollectionType.GLOBAL_TOP);
        }
        catch (Exception) {
            return;
        }
    }

    public void saveConfig()
    {
        try
        {
            // Shares TORVORO's fileLockThis with loadConfig, so a save and a load of the config
            // file never overlap.
            lock (TORVORO.instance().fileLockThis)
            {
                if (gameConfig == null)
                {
                    gameConfig = new GameConfig();
                }

                // incSync runs before the write, so the file holds the counter value after the
                // change.
                gameConfig.incSync();

                // The cast needs gameConfig to be a GameConfig, which holds for objects made here
                // and in loadConfig.
                TORVOROFilesUtils.Save<GameConfig>((GameConfig)gameConfig, "gameConfigSave", string.Empty);

                if (!TORVOROConst.isRelease) {
                    TORVOROBaseAbstract.d("Saving config...");
                }
            }
        }
        catch (Exception e)
        {
            TORVOROBaseAbstract.e("Error while saving config");
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// Returns true only when no saved config existed and a new one was created; that one takes the
    /// device's unique identifier as userID and is written at once. On an exception the error is
    /// logged and the current value of first is returned.
    /// </summary>
    public bool loadConfig()
    {
        bool first = false;
        
        try
        {
            lock (TORVORO.instance().fileLockThis)
			{
	            gameConfig = TORVOROFilesUtils.Load<GameConfig>("gameConfigSave", string.Empty);
	            
				if (gameConfig == null)
				{
					first = true;
						
		            gameConfig = new GameConfig();
                    gameConfig.userID = SystemInfo.deviceUniqueIdentifier;
					TORVOROFilesUtils.Save<GameConfig>((GameConfig)gameConfig, "gameConfigSave", string.Empty);
				}

				if (!TORVOROConst.isRelease) {
					TORVOROBaseAbstract.d("Loading config...");
				}
			}
		}
		catch (Exception e)
		{
			TORVOROBaseAbstract.e("Error while loading config");
            Debug.LogException(e);
		}
        
        return first;
    }

    //DATA MODIFICATIONS

    protected IEnumerator downloadFileFromULR(string url, onFinishTranslationDownload delFinish)
    {
        WWW www = new WWW(url);

        yield return www;

        TORVOROBaseAbstract.d("Parsing new translations...");

        string translations = www.text;

        if (delFinish != null) {
            delFinish(translations);
        }
    }

    /// <summary>
    /// Runs synchronously and blocks the caller until the file is read. The bytes are encrypted
    /// with AesEncryptor.EncryptIV and encryptVector before they are saved under data/, and
    /// checkAndLoadTranslationsFromLocal reverses this with DecryptIV.
    /// </summary>
    private void downloadFileFromUrl (string urlToFile, string saveFileAs)
    {
        try
        {
            System.Net.WebClient wc = new System.Net.WebClient();
            Stream s = wc.OpenRead(urlToFile);

            BinaryReader reader = new BinaryReader(s);
            byte[] arrayEncrypted = TORVOROUtils.readAllBytes(reader);
            arrayEncrypted = AesEncryptor.EncryptIV(arrayEncrypted, encryptVector);

            TORVOROFilesUtils.SaveFastBinary(saveFileAs, arrayEncrypted, "data/");

            s.Close();
            reader.Close();
        }
        catch {
            // checkForANewData stops before it counts the new version.
            throw;
        }
    }

    /// <summary>
    /// Asks the API whether the stored data and translation versions are current and downloads the
    /// files named by the returned status. Each version goes up by one only after its downloads
    /// finish; a failed download throws to the catch at the end and leaves that version unchanged.
    /// The new versions stay in the in-memory gameConfig, because this method does not call
    /// saveConfig.
    /// </summary>
    public void checkForANewData ()
    {
        try
        {
			TORVOROFilesUtils.createFolder (TORVOROConst.gameSavePath + "data");
            updateStatus("Checking data...");

            string result = TORVORODataRequestUtils.postAPI("http://api.gamedata.example/GAME_DATA/checkVersion.php?game=" + GC.get().gameName + "&data=" + gameConfig.apiSaveVersion + "&localization=" + gameConfig.apiTranslationVersion);
            TORVOROBaseAbstract.d("Data: " + result);
            if (result == null) {
                return;
            }

            JsonObject jsonParsered = (JsonObject)JsonNode.ParseJsonString(result);
            if (jsonParsered == null ) {
                return;
            }

            string response = (string)jsonParsered["status"];

            // A missing status or "OK" means nothing to do; any other unknown status matches none
            // of the branches below and is ignored as well.
            if (response == null || response.Equals("OK")) {
                return;
            }

            if (response == "data&localization")
            {
                updateStatus("Downloading new data...");
                downloadFileFromUrl("http://api.gamedata.example/GAME_DATA/data/" + GC.get().gameName + "/Digger2 - Diggers.txt", "Digger2 - Diggers");
                downloadFileFromUrl("http://api.gamedata.example/GAME_DATA/data/" + GC.get().gameName + "/Digger2 - World0.txt", "Digger2 - World0");
                gameConfig.apiSaveVersion += 1;

                updateStatus("Downloading new translations...");
                downloadFileFromUrl("http://api.gamedata.example/GAME_DATA/data/" + GC.get().gameName + "/Localization - Localization.txt", "Localization - Localization");
                // The new file is decrypted into TORVOROConst.localizableBytes before
                // loadLocalization is called.
                checkAndLoadTranslationsFromLocal();

                TORVOROLocalization.loadLocalization();

                gameConfig.apiTranslationVersion += 1;
            } 
            else if (response == "data") 
            {
                updateStatus("Downloading new data...");
                downloadFileFromUrl("http://api.gamedata.example/GAME_DATA/data/" + GC.get().gameName + "/Digger2 - Diggers.txt", "Digger2 - Diggers");
                downloadFileFromUrl("http://api.gamedata.example/GAME_DATA/data/" + GC.get().gameName + "/Digger2 - World0.txt", "Digger2 - World0");
                gameConfig.apiSaveVersion += 1;
            }
            else if (response == "localization")
            {
                updateStatus("Downloading new translations...");

                downloadFileFromUrl("http://api.gamedata.example/GAME_DATA/data/" + GC.get().gameName + "/Localization - Localization.txt", "Localization - Localization");
                checkAndLoadTranslationsFromLocal();

                TORVOROLocalization.loadLocalization();

                gameConfig.apiTranslationVersion += 1;
            }
        }
        catch (Exception e) {
            Debug.LogException (e);
        }
    }

    /// <summary>
    /// A missing file or a null read leaves TORVOROConst.localizableBytes as it was.
    /// </summary>
    protected void checkAndLoadTranslationsFromLocal ()
    {
        if (!TORVOROFilesUtils.ExistSave ("Localization - Localization", "data/")) {
            return;
        }
        byte[] encrypted = TORVOROFilesUtils.LoadFastBinary("Localization - Localization", "data/");

        if (encrypted == null) {
            return;
        }

        TORVOROConst.localizableBytes = AesEncryptor.DecryptIV(encrypted, encryptVector);
    }

    /// <summary>
    /// Parses TORVOROConst.dataString and passes its "data" object to recParseJSON, which fills
    /// dataGame. A null or empty string does nothing, and parse or cast errors are logged with
    /// their message only.
    /// </summary>
    public void loadData()
    {
        try
        {
            if (TORVOROConst.dataString == null || TORVOROConst.dataString.Length == 0)
            {
                return;
            }
            
            JsonObject dataJson = (JsonObject)JsonNode.ParseJsonString(TORVOROConst.dataString);
            if (dataJson == null)
            {
                return;
            }

            JsonObject configurations = (JsonObject)dataJson["data"];

            recParseJSON(configurations, dataGame);
        }
        catch (Exception ex)
        {
            if (ex != null)
            {
                TORVOROBaseAbstract.e(string.Empty + ex.Message);
            }
        }
    }

	protected void loadLanguage ()
    {
        // This check sits outside the try, so a null gameConfig throws to the caller.
        if (gameConfig.language == null) {
            gameConfig.language = "English";
        }

        try
        {
            TORVOROLocalization.Set (gameConfig.language);

            // The font refresh is skipped when no font manager exists.
            if (TORVOROFontMgr.mgr () != null) {
				TORVOROFontMgr.mgr().forceNotifyRefreshFont ();
			}
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    protected void recParseJSON(JsonObject json, TORVOROData mainData, string parentName = "")
    {

    }
}
