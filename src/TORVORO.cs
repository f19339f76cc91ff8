/*
 * Runs game startup as a single persistent instance and serves as the shared hub for the game's
 * UI, dialogs and timers. Awake loads paths, localization, config and local saves. Start shows the
 * logo panel, and its callback starts a chain of stages: data check, connection wait, online-save
 * wait, then startGame. Each stage passes two delegates to TORVOROThread.onStart and starts the
 * next stage from the second one. Derived classes supply the abstract save, dialog and prefab-path
 * hooks, and Update ticks the registered timers.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public abstract class TORVORO : ZalveTixServices
{
    #region singleton

    /// <summary>
    /// Set by the first Awake. The static accessors return null or -1 until then.
    /// </summary>
    protected static TORVORO _instance = null;
    protected bool wasAlreadyLoaded = false;

    #endregion

    #region variables

    public TORVOROPopupLogoView loadingScreenPanel;
    private TORVOROGuiPanelInterface waitingADSPanel = null;
    private TORVOROGuiPanelInterface waitingScreenPanel = null;
    private TORVOROGuiPanelInterface waitingIAPPanel = null;

    private TORVOROFeedback feedbackScript;
    private int uniqueID = 0;
    private long uniqueTimerID = 0;

    public volatile object fileLockThis = new object();
    /// <summary>
    /// Holds TORVOROSyncThread objects that Update ticks, keyed by the IDs that addTimer assigns.
    /// </summary>
    private volatile ArrayList syncTimers = new ArrayList();

    public string gameName = "your game";
    public string email = "contact@studio.example";

    #region stacking

    /// <summary>
    /// Kept in step with stackPanelUI: the two stacks are pushed, popped and cleared together.
    /// </summary>
    protected Stack<int> stackUI = new Stack<int>();
    protected Stack<TORVOROGuiPanelInterface> stackPanelUI = new Stack<TORVOROGuiPanelInterface>();

    #endregion

    #endregion

    #region public abstract methods

    public abstract void saveGame();
    public abstract void loadGame();
    public abstract void showRateAppDialog(AdsDelegateEndAds closeDialogDelegate);
    public abstract void showNoInternetDialog();
    public abstract void showOKDialog(string message, string title = "", DelegateOnDialogClicked dialogDel = null);

    #endregion

    #region methods

    public virtual TORVOROTaskCheckerInterface taskCheckerInterface()
    {
        return null;
    }

    protected virtual string getFeedbackData()
    {
        return string.Empty;
    }

    public virtual bool areAdsRemoved()
    {
        return false;
    }

    public virtual void refreshCounters()
    {
    }

    private void Awake()
    {
        // A later copy destroys its own object and returns, so startup runs once per instance.
        if (_instance == null)
        {
            _instance = this;

            TORVOROBaseAbstract.i("========= START TORVORO GAME ========");
            TORVOROBaseAbstract.d("====== Creating " + GetType().Name + " instance =====");

            DontDestroyOnLoad(gameObject);
        }
        else if (_instance != this)
        {
            Destroy(gameObject);
            return;
        }

        // The save path is set before the log file is created and before any config or save is
        // loaded.
        TORVOROConst.gameSavePath = Application.persistentDataPath + "/";
        TORVOROFilesUtils.createNewLogFile();

        // Turn off sound
        turnOffSound();
        
        // Check if translations exists
        checkAndLoadTranslationsFromLocal();
        TORVOROLocalization.loadLocalization();
        
        loadingScreenPanel.gameObject.SetActive(true);
        // loadConfig's result marks the first open. Local saves are loaded only when this is not
        // the first open.
        TORVOROConst.isFirstOpen = loadConfig();

        if (TORVOROConst.isFirstOpen == false)
        {
            // Normal saves
            loadGame();
        }

        gameConfig.userID = SystemInfo.deviceUniqueIdentifier;
        gameConfig.recountGameConfigTimes(); // Refresh times        

        onAwake();
    }
    
    public void turnOffSound()
    {
        if ( TORVOROSoundManager.sound() == null )
            return;        
        
        TORVOROSoundManager.sound().offSoundOnStart = true;
        TORVOROSoundManager.sound().stopMusic();
        TORVOROSoundManager.sound().stopSounds();
    }

    /// <summary>
    /// Repeated here because the call in Awake does nothing while TORVOROSoundManager.sound() is still
    /// null.
    /// </summary>
    private void Start()
    {
        turnOffSound();

        // Startup continues only from this callback, once the logo panel calls it back.
        loadingScreenPanel.onShowWithDelegate(TORVOROConst.isFirstOpen, delegate(int dialogId, TORVORODialogButtonType dialog)
        {
            onStartInitializing(TORVOROConst.isFirstOpen);
        });
    }
    
    private bool checkIfWeCanDownloadData()
    {
        int checkTime = PlayerPrefs.GetInt("lastCheckedDataDayOfTheYear", 0);
        int newTime = System.DateTime.Now.DayOfYear;

        // The stored default is 0 and DayOfYear is never 0, so the first run always allows a
        // download. After that it allows one once per calendar day.
        return (checkTime != newTime) ? true : false;
    }

    private void onStartInitializing(bool isFirst)
    {
        // Computed before the stage starts. wasDownloaded is shared by both delegates, and the
        // second one reads it.
        bool canCheck = checkIfWeCanDownloadData();
        bool wasDownloaded = false;

        TORVOROThread.onStart(this, () =>
        {
            updateStatus("Checking internet connection...");            
            TORVORODataRequestUtils.checkInternetConnection();

            // On the first open the data download is skipped, and the day stamp is not written.
            if (TORVOROConst.isFirstOpen)
            {
                // Do nothing, we have newest lang files
                return;
            }

            if (TORVOROConst.enableDataChecking && TORVOROConst.isInternetConnection && canCheck)
            {
                checkForANewData();
                wasDownloaded = true;
            }
        },
        () =>
        {
            if (wasDownloaded)
            {
                PlayerPrefs.SetInt("lastCheckedDataDayOfTheYear", System.DateTime.Now.DayOfYear);
                PlayerPrefs.Save();

                saveConfig();
            }

            updateStatus("Loading language...");
            loadLanguage();
            
            updateStatus("Initializing game center...");
            initGameCenter();

            updateStatus("Initializing game...");
            gameInit();

            startWaitingForConnection(isFirst);
        });
    }


    private void startWaitingForConnection(bool isFirst)
    {
        // If there is no internet the loop is skipped. Otherwise each 500 ms poll takes 0.5 off
        // the timeout, so 15 allows about 30 polls, or about 15 s, and 120 allows about 2 minutes
        // on the first open.
        float timeout = 5;
        TORVOROThread.onStart(this, () =>
        {
            if (TORVOROConst.isInternetConnection == false)
            {
                return;
            }

            timeout = 15;
            if (isFirst)
            {
                timeout = 120;
            }

            // Leaves on disconnect, on timeout, when internet is lost, or once the player is
            // connected and services have connected.
            while (true)
            {
                TORVOROThread.wait(500);
                timeout -= 0.5f;

                updateStatus("Waiting for connection... (" + getConnectionState().ToString().ToLower() + ")");
                if (getConnectionState() == UM_ConnectionState.DISCONNECTED || timeout <= 0)
                {
                    TORVOROBaseAbstract.w("Disconnected or Timeout - " + getConnectionState());
                    break;
                }

                if (TORVOROConst.isInternetConnection == false)
                {
                    break;
                }

                if (isPlayerConnected() && TORVOROConst.wasConnectedToServices)
                {
                    break;               
                }
            }

        }, () =>
        {
            if (TORVOROConst.isInternetConnection && isPlayerConnected())
            {
                TORVOROBaseAbstract.i("Loading online saves from UM");
                updateStatus("Checking online saves...");
                loadOnlineGameState();
            }
            else
            {
                // Without a connected player, config and local saves are loaded again here.
                updateStatus("Loading normal saves...");
                loadConfig();
                loadGame();
            }

            waitForOnlineSave(isFirst);
        });
    }

    void waitForOnlineSave(bool isFirst)
    {
        TORVOROThread.onStart(this, () =>
        {            
            float timeout = 30; // waiting for 30s                        
            if (isFirst)
            {
                timeout = 60;
            }
            
            // Polls every 100 ms until the save loading clears isLoadingSaves, for up to 30 s, or
            // 60 s on the first open.
            while (true)
            {
                TORVOROThread.wait(100);                
                timeout -= 0.1f;

                if (TORVOROConst.isLoadingSaves == false || timeout <= 0)
                {
                    TORVOROThread.wait(50);
                    break;
                }
            }
            updateStatus("Loading game...");

            if (TORVOROConst.isInternetConnection == false)
            {
                TORVOROBaseAbstract.d("No internet connection...");
                TORVOROThread.wait(50);
            }
            TORVOROThread.wait(TORVOROConst.waitingTimeInLogoAfterInit); // for logo

        }, () =>
        {
            // Whatever state was loaded is saved back before the game starts.
            saveConfig();
            saveGame();

            startGame();
            if (loadingScreenPanel != null)
            {
                loadingScreenPanel.onDismissLogo();

                // Cleared so that this logo panel is not dismissed twice.
                loadingScreenPanel = null;
            }
        });
    }
    
    protected override void updateStatus(string newStatus)
    {
        TORVOROBaseAbstract.i(newStatus);
        TORVOROConst.TORVOROStatus = newStatus;
    }

    public abstract void onAwake();
    public abstract void gameInit();
    public abstract void startGame();
    public abstract void checkGifts();
    
    void OnApplicationQuit()
    {
        TORVOROConst.isClosing = true;
        Debug.Log("Application ending after " + Time.time + " seconds");
    }

    /// <summary>
    /// Order matters: the loading panel shows first, then the UI stacks, timers, fonts and panels
    /// are cleared, then the save and scene-change hooks run, and only then does the single-mode
    /// async load begin.
    /// </summary>
    public void onLoadScene(int sceneId, bool showLoadingScreen = true)
    {
        if (showLoadingScreen)
        {
            startLoadingScreen();
        }

        TORVOROFactorySound.Instance().playMusic(sceneId);

        checkInternetConnection(); // not need to wait for responds

        clearUI();
        clearTimers();
        TORVOROFontMgr.mgr().clearFonts();
        TORVOROGuiPanelInterface.destroyAllIfExist();

        onSaveOnlineSave();
        onSceneWillChange(sceneId);

        SceneManager.LoadSceneAsync(sceneId, LoadSceneMode.Single);
    }

    protected virtual void onSaveOnlineSave()
    {
    }

    protected abstract void onSceneWillChange(int newSceneId);

    public T getDialogIfExist<T>(string pathToPrefab) where T : TORVOROGuiPanelInterface
    {
        // Throws InvalidCastException if the panel stored under this path is not a T.
        if (dialogsBase != null && dialogsBase.ContainsKey(pathToPrefab))
        {
            return (T)dialogsBase[pathToPrefab];
        }

        return null;
    }

    public void addDialog<T>(string pathToPrefab, T dialogObj) where T : TORVOROGuiPanelInterface
    {
        try
        {
            // Adding again under the same path replaces the old entry. Any failure is logged, not
            // thrown.
            if (dialogsBase != null && dialogsBase.ContainsKey(pathToPrefab))
            {
                dialogsBase.Remove(pathToPrefab);
            }

            dialogsBase.Add(pathToPrefab, dialogObj);
        }
        catch (System.Exception e)
        {
            Debug.LogException(e);
        }
    }

    private Dictionary<string, TORVOROGuiPanelInterface> dialogsBase = new Dictionary<string, TORVOROGuiPanelInterface>();

    #endregion

    #region loading

    abstract protected string createLoadingScreenPanel();
    abstract protected string createLoadingIAPPanel();
    abstract protected string createLoadingADSPanel();

    /// <summary>
    /// Builds the panel on the first call from the path the subclass gives. A panel that is already
    /// active is not shown again.
    /// </summary>
    public void startLoadingScreen()
    {
        if (waitingScreenPanel == null)
        {
            waitingScreenPanel = createLoadingViewPanel(createLoadingScreenPanel());
        }

        if (waitingScreenPanel == null)
        {
            TORVOROBaseAbstract.e("startLoadingScreen - Wrong path or doesn't implemented");
            return;
        }

        waitingScreenPanel.destroyOnHide = true;
        if (waitingScreenPanel.isActiveAndEnabled == false)
        {
            waitingScreenPanel.onShow();
        }
    }

    /// <summary>
    /// Only hides the panel; the field keeps its reference for the next start.
    /// </summary>
    public void stopLoadingScreen()
    {
        if (waitingScreenPanel == null)
        {
            return;
        }
        waitingScreenPanel.onHide();
    }

    public void startLoadingIAP()
    {
        if (waitingIAPPanel == null)
        {
            waitingIAPPanel = createLoadingViewPanel(createLoadingIAPPanel());
        }

        if (waitingIAPPanel == null)
        {
            TORVOROBaseAbstract.e("startLoadingIAP - Wrong path or doesn't implemented");
            return;
        }

        waitingIAPPanel.destroyOnHide = true;
        if (waitingIAPPanel.isActiveAndEnabled == false)
        {
            waitingIAPPanel.onShow();
        }
    }

    public void stopLoadingIAP()
    {
        if (waitingIAPPanel == null)
        {
            return;
        }
        waitingIAPPanel.onHide();
    }

    public void startLoadingADS()
    {
        if (waitingADSPanel == null)
        {
            waitingADSPanel = createLoadingViewPanel(createLoadingADSPanel());
        }

        if (waitingADSPanel == null)
        {
            TORVOROBaseAbstract.e("startLoadingADS - Wrong path or doesn't implemented");
            return;
        }

        waitingADSPanel.destroyOnHide = true;
        if (waitingADSPanel.isActiveAndEnabled == false)
        {
            waitingADSPanel.onShow();
        }
    }

    public void stopLoadingADS()
    {
        if (waitingADSPanel == null)
        {
            return;
        }
        waitingADSPanel.onHide();
    }

    #endregion

    #region static

    public static TORVOROSavableGameConfig conf()
    {
        if (_instance == null)
        {
            return null;
        }

        return _instance.gameConfig;
    }

    public static TORVOROData data()
    {
        if (_instance == null)
        {
            return null;
        }

        return _instance.dataGame;
    }

    public static TORVORO instance()
    {
        return _instance;
    }

    public bool wasEverythingAlreadyCreated()
    {
        return wasAlreadyLoaded;
    }

    public static void checkInternetConnection()
    {
        int lastCheck = PlayerPrefs.GetInt("lastInternetCheck", 0);
        int currentT = TORVOROUtils.getTimeInSecondsAsInt();

        // Throttles to one check per 100 s. Example: last check at 1000, now 1050, so it returns;
        // at 1100 it runs. The time is saved only after the check ends.
        if (currentT - lastCheck < 100) // every 100s late        
        {
            return;
        }

        TORVOROThread.onStart(instance(), () =>
        {
            TORVORODataRequestUtils.checkInternetConnection();

        },
        () =>
        {
            PlayerPrefs.SetInt("lastInternetCheck", TORVOROUtils.getTimeInSecondsAsInt());
        });
    }
    #endregion

    #region UIs

    public static void pushUI(int uiID, TORVOROGuiPanelInterface newUI)
    {
        if (_instance == null)
        {
            return;
        }

        _instance.stackPanelUI.Push(newUI);
        _instance.stackUI.Push(uiID);

        printStackUI();
    }

    /// <summary>
    /// Pops only when toRemoveID is on top. With stack 3 (top), 7, popUI(7) returns -1 and removes
    /// nothing.
    /// </summary>
    public static int popUI(int toRemoveID)
    {
        if (_instance == null)
        {
            return -1;
        }
        if (_instance.stackUI.Count == 0)
        {
            return -1;
        }

        int topID = _instance.stackUI.Peek();
        if (topID == toRemoveID)
        {
            _instance.stackPanelUI.Pop();
            return _instance.stackUI.Pop();
        }

        return -1;
    }

    public static void clearUI()
    {
        if (_instance == null)
        {
            return;
        }

        _instance.stackPanelUI.Clear();
        _instance.stackPanelUI = new Stack<TORVOROGuiPanelInterface>();

        _instance.stackUI.Clear();
        _instance.stackUI = new Stack<int>();

        printStackUI();
    }

    public static int getActiveUIID()
    {
        if (_instance == null || _instance.stackUI.Count == 0)
        {
            // Returns this fixed sentinel when there is no instance or the stack is empty.
            return -1984512;
        }
        
        return _instance.stackUI.Peek();
    }

    public static TORVOROGuiPanelInterface getActivePanel()
    {
        if (_instance == null || _instance.stackPanelUI.Count == 0)
        {
            return null;
        }

        return _instance.stackPanelUI.Peek();
    }
    
    public static void printStackUI()
    {
    }

    #endregion

    #region common

    public static int generateUniqueID()
    {
        if (_instance == null)
        {
            return -1;
        }

        if (_instance.uniqueID > int.MaxValue)
        {
            _instance.uniqueID = 0;
        }

        // Pre-increment, so the first ID handed out is 1.
        return (++_instance.uniqueID);
    }

    #endregion

    private void Update() // update all timers here
    {
        updateTimers();
    }

    #region sending

    public void sendFeedback()
    {
        if (feedbackScript == null)
        {
            feedbackScript = GetComponent<TORVOROFeedback>();
        }

        if (feedbackScript == null)
        {
            TORVOROBaseAbstract.e("Miss feedback script");
            return;
        }

        // The data is read through the delegate when the feedback script asks for it. A mail with
        // the game name, localized version and device identifier in its subject is also opened.
        feedbackScript.sendFeedback(delegate()
        {
            return getFeedbackData();

        },
        delegate(bool wasSuccess)
        {
            TORVOROBaseAbstract.d("Send feedback - " + wasSuccess);
        });

        // Also send email!
        UM_ShareUtility.SendMail(
            "Feedback - " + instance().gameName + " " + TORVOROLoc.Get("game_version") + "(" + SystemInfo.deviceUniqueIdentifier + ")", string.Empty,
            "support@studio.example"
        );
    }

    #endregion

    protected TORVOROGuiPanelInterface createLoadingViewPanel(string pathToPrefab)
    {
        GameObject panel = Resources.Load(pathToPrefab, typeof(GameObject)) as GameObject;
        // Returns null if the prefab is missing or has no panel component.
        if (panel == null)
        {
            return null;
        }
        panel = Instantiate(panel);

        TORVOROGuiPanelInterface panelObj = panel.GetComponent<TORVOROGuiPanelInterface>();
        if (panelObj == null)
        {
            return null;
        }

        // Attaches the panel under the last UIRoot in the list; if the list is empty, the index
        // throws. The scale is then reset to 1.
        panelObj.transform.SetParent(UIRoot.list[UIRoot.list.Count - 1].transform);
        panelObj.transform.localScale = new Vector3(1, 1, 1);

        return panelObj;
    }

    #region timers

    public void addTimer(TORVOROSyncThread timer)
    {
        if (timer == null)
        {
            return;
        }

        // The ID is assigned before the counter goes up, so the first timer gets 0.
        timer.ID = uniqueTimerID++;
        syncTimers.Add(timer);

        if (uniqueTimerID > 9999999999)
        {
            uniqueTimerID = 0;
        }
    }

    public void removeTimer(TORVOROSyncThread timer)
    {
        if (timer == null)
        {
            return;
        }

        for (int i = 0; i < syncTimers.Count; i++)
        {
            TORVOROSyncThread syncTimer = (TORVOROSyncThread)syncTimers[i];

            if (syncTimer.ID == timer.ID)
            {
                syncTimers.RemoveAt(i);
                return;
            }
        }
    }

    private void clearTimers()
    {
        if (syncTimers != null)
        {
            syncTimers.Clear();
        }
        syncTimers = new ArrayList();
    }

    private void updateTimers()
    {
        try
        {
            for (int i = 0; i < syncTimers.Count; i++)
            {
                TORVOROSyncThread timer = (TORVOROSyncThread)syncTimers[i];
                if (timer == null)
                {
                    continue;
                }

                // updateTimer returning true means the timer is finished. Removing it and stepping
                // i back keeps the next timer from being skipped.
                if (timer.updateTimer())
                {
                    // timer is dead - remove from array
                    syncTimers.Remove(timer);
                    i--;
                }
            }
        }
        catch
        {
        }
    }

    #endregion

    protected int fromJsonToInt(string name, NiceJson.JsonObject jsonObj)
    {
        int value = 0;
        if (jsonObj.ContainsKey(name))
        {
            // The value must be a string, or the cast throws. A missing or unparsable value gives
            // 0.
            int.TryParse((string)jsonObj[name], out value);
        }

        return value;
    }

    protected bool fromJsonToBool(string name, NiceJson.JsonObject jsonObj)
    {
        int value = 0;

        if (jsonObj.ContainsKey(name))
        {
            int.TryParse((string)jsonObj[name], out value);
        }

        // "1" gives true, while "0", "-1" and "true" give false, since "true" does not parse as an
        // int.
        return (value > 0) ? true : false;
    }
}
