/*
 * Coordinates ad display through one persistent instance that collects the TORVOROAdsBase
 * providers on its own GameObject when it wakes. An open call first checks the internet flag and
 * the onPreOpenAds hook. If both pass, it pauses game time and music and asks the providers to
 * show an ad. Any refusal or failure goes straight to the matching close method. The close methods
 * resume music, run the onClose hooks and fire delegateEndAds or delegateEndRewardAds, with
 * wasAlreadyCalled keeping one request from reporting twice.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Signature for delegateEndAds, fired from closeAdsAndCallDelegates with no result, so listeners
/// cannot tell a shown ad from a refused request.
/// </summary>
public delegate void AdsDelegateEndAds();
/// <summary>
/// Signature for delegateEndRewardAds; success is false on every refusal path in TORVOROAds and
/// otherwise is whatever the closing caller passes.
/// </summary>
public delegate void AdsDelegateEndRewardAds(bool success);

/// <summary>
/// Single persistent ad controller; it rotates normal ads through the TORVOROAdsBase components on
/// its GameObject and reports every outcome through the end delegates.
/// </summary>
public abstract class TORVOROAds : MonoBehaviour {

    private TORVOROGuiPanelInterface adsPauseView;

    /// <summary>
    /// Singleton set by the first Awake; ads() returns it, and it stays null until some instance
    /// has woken.
    /// </summary>
    protected static TORVOROAds _ads;
    /// <summary>
    /// Set once a close has run for the current request and cleared by every open call, so a
    /// repeated failure close for the same request returns early.
    /// </summary>
    private bool wasAlreadyCalled;

    /// <summary>
    /// Providers found on this GameObject at Awake, in GetComponents order; that order decides
    /// rotation, fallback and which reward provider is used.
    /// </summary>
    private TORVOROAdsBase[] _adsList;
    /// <summary>
    /// Index of the provider last used for a normal ad; starting at -1 makes the first rotation
    /// step land on 0.
    /// </summary>
    private int lastAdsID = -1;

    /// <summary>
    /// Millisecond time of the last shown ad; -1 marks that the elapsed-time helpers have not run
    /// yet.
    /// </summary>
    private long lastTimeInMs = -1;

    public AdsDelegateEndAds delegateEndAds;
    public AdsDelegateEndRewardAds delegateEndRewardAds;

    /// <summary>
    /// Only written in this class when a show fails, where it is reset to 0.
    /// </summary>
    public long gameSessions = 0;

    protected TORVOROAds() {
    }

    protected virtual void onAwake() {
    }
    protected virtual void onCloseAds() {
    }
    protected virtual void onCloseRewardsAds() {
        onCloseAds();
    }
    /** return true if you preload ads and nothing is available right now and you start to load it
    **/
    protected virtual bool onPreOpenAds(bool isForceShow, bool isReward) {
        // The default true makes every open call close at once without showing, so a subclass must
        // override this before any ad can appear.
        return true;
    }
    /** this method require overload if you want to show ads (or somewhere in project) 
     *  it is not required if you have some additional external ads solution that loading completitly independet 
     */

    public virtual bool isRewardAdsAvailable() {
        // True as soon as any provider reports a reward ad; false when there are no providers.
        if (_adsList == null || _adsList.Length == 0) {
            return false;
        }

        for (int i = 0; i < _adsList.Length; i++) {
            if (_adsList[i].isRewardAdsAvailable() == true) {
                return true;
            }
        }
        return false;
    }
    /** this method requires overload if you want to show ads (or somewhere in project) 
     * it is not required if you have some additional external ads solution that loading completitly independet 
     */
    public virtual bool isNormalAdsAvailable() {
        if (_adsList == null || _adsList.Length == 0) {
            return false;
        }

        // Gives the same kind of answer as the reward check, but every provider is still asked
        // after one reports an ad.
        bool isAvailable = false;
        for (int i = 0; i < _adsList.Length; i++) {
            if (_adsList[i].isNormalAdsAvailable() == true) {
                isAvailable = true;
            }
        }
        return isAvailable;
    }

    public bool isAdsVisibleOrOpen() {
        if (_adsList != null) {
            for (int i = 0; i < _adsList.Length; i++) {
                if (_adsList[i].isAdsVisibleOrOpen() == true) {
                    return true;
                }
            }
        }

        return false;
    }
    /****************************************************************/

    public static TORVOROAds ads() {
        return _ads;
    }

    void Awake() {

        // The first instance to wake becomes the singleton; a later one destroys its whole
        // GameObject and returns before collecting providers or calling onAwake.
        if (_ads == null) {
            _ads = this;
        } else if (_ads != this) {
            Destroy(gameObject);
            return;
        }
        
        DontDestroyOnLoad(gameObject);

        _adsList = GetComponents<TORVOROAdsBase>();
        // Runs after _adsList is filled, so subclass setup can already query the providers.
        onAwake();
    }

    /** close all ads, and call delegates
     **/
    public void closeAdsAndCallDelegates() {
        // Only the first close after an open gets through; later ones return without touching
        // music, hooks or delegates.
        if (wasAlreadyCalled) {
            return;
        }

        TORVOROBaseAbstract.i("ADS - closeAdsAndCallDelegates");

        wasAlreadyCalled = true;
        if (TORVOROSoundManager.sound() != null) {
            TORVOROSoundManager.sound().resumeMusic();
        }
        onCloseAds();
        
        if (delegateEndAds != null) {
            delegateEndAds();
        }
    }

    public void closeRewardsAdsAndCallDelegates(bool isSuccess) {
        // A success report passes even after a close has already run, so a reward reported after a
        // failed close still reaches delegateEndRewardAds; a second failure is dropped.
        if (isSuccess == false && wasAlreadyCalled) {
            return;
        }

        TORVOROBaseAbstract.i("ADS - closeRewardsAdsAndCallDelegates " + isSuccess);
        wasAlreadyCalled = true;
        
        if (TORVOROSoundManager.sound() != null) {
            TORVOROSoundManager.sound().resumeMusic();
        }

        onCloseRewardsAds();

        if (delegateEndRewardAds != null) {
            delegateEndRewardAds(isSuccess);
        }
    }
    /** open, check if you can show it, if not, return delegate with close state
     **/
    public void openNormalAds() {
        // Clears the guard first so this request's close can fire the delegates even though the
        // previous request already closed.
        wasAlreadyCalled = false;
        
        if (TORVOROConst.isInternetConnection == false) {
            closeAdsAndCallDelegates();
            return;
        }

        // A true result from the hook means nothing should be shown now, so the request closes at
        // once.
        if (onPreOpenAds(false, false) == true) {
            closeAdsAndCallDelegates();
            return;
        }

        onShowAds();
    }

    public void forceOpenNormalAds() {
        wasAlreadyCalled = false;

        if (TORVOROConst.isInternetConnection == false) {
            closeAdsAndCallDelegates();
            return;
        }

        // Same path as openNormalAds; the only difference is that onPreOpenAds receives
        // isForceShow as true.
        if (onPreOpenAds(true, false) == true) {
            closeAdsAndCallDelegates();
        } else {
            onShowAds();
        }
    }

    /** open, check if you can show it, if not, return delegate with close state
     **/
    public void openRewardAds() {
        wasAlreadyCalled = false;

        if (TORVOROConst.isInternetConnection == false) {
            closeRewardsAdsAndCallDelegates(false);
            return;
        }
        
        if (onPreOpenAds(false, true) == true) {
            closeRewardsAdsAndCallDelegates(false);
            return;
        }

        onShowRewardAds();
    }

    protected void onShowAds() {
        TORVOROBaseAbstract.i("===== SHOWING ADS ===== ");

        // On success the guard is cleared so the close that follows the shown ad fires the
        // delegates; on failure gameSessions is reset and the request closes right away.
        bool isScuccess = createNormalAds();
        if (isScuccess) {
            wasAlreadyCalled = false;
        } else {
            TORVOROBaseAbstract.e("===== SHOW ADS - failed ===== ");
            gameSessions = 0;
            closeAdsAndCallDelegates();
        }
    }

    protected void onShowRewardAds() {
        TORVOROBaseAbstract.i("===== SHOWING REWARD ADS ===== ");

        // Mirrors onShowAds for reward ads, closing with success false when no provider shows one.
        bool isScuccess = createRewardAds();
        if (isScuccess) {
            wasAlreadyCalled = false;
        } else {
            TORVOROBaseAbstract.e("===== SHOW REWARD ADS - failed ===== ");

            gameSessions = 0;
            closeRewardsAdsAndCallDelegates(false);
        }
    }

    private bool createRewardAds() {

        if (_adsList == null || _adsList.Length == 0) {
            return false;
        }

        // Game time is frozen and music paused before any provider is asked; the close methods
        // resume the music.
        Time.timeScale = 0;

        if (TORVOROSoundManager.sound() != null) {
            TORVOROSoundManager.sound().pauseMusic();
        }

        // Only the first provider that reports a reward ad is used, and its show result is
        // returned with no fallback to later providers; the show time is recorded before it is
        // asked.
        for (int i = 0; i < _adsList.Length; i++) {
            if (_adsList[i].isRewardAdsAvailable() == true) {
                updateAdsShowingTime();
                return _adsList[i].onShowRewardAds();
            }
        }

        return false;
    }

    private bool createNormalAds() {

        if (_adsList == null || _adsList.Length == 0) {
            return false;
        }

        Time.timeScale = 0;

        if (TORVOROSoundManager.sound() != null) {
            TORVOROSoundManager.sound().pauseMusic();
        }

        // Rotation: with three providers, successive calls start at 0, 1, 2, then wrap back to 0.
        lastAdsID ++;
        if (lastAdsID >= _adsList.Length) {
            lastAdsID = 0;
        }

        bool isShown = _adsList[lastAdsID].onShowNormalAds();

        TORVOROBaseAbstract.d("Try to show ads with id: " + lastAdsID + " is visible: " + isShown);

        if (isShown) {
            updateAdsShowingTime();
            return true;
        }


        // The fallback scans from index 0, including the provider just tried, and the first that
        // shows becomes lastAdsID; with three providers, if 1 fails and 0 shows, the next call
        // starts at 1 again.
        for (int i = 0; i < _adsList.Length; i++) {
            bool isFallbackShown = _adsList[i].onShowNormalAds();

            if (isFallbackShown) {
                updateAdsShowingTime();
                lastAdsID = i;
                return true;
            }
        }
        return false;
    }

    protected long getTimeInMsSinceLastShowAndShowNextTime() {
        // The first call backdates the last show by TORVOROConst.timeBetweenAdsInMs and returns 0,
        // so later calls report that gap plus real elapsed time; with a 30000 ms gap, a call 500
        // ms later returns 30500.
        if (lastTimeInMs == -1) {
            TORVOROBaseAbstract.d("===== SHOW ADS NEXT TIME ===== ");
            lastTimeInMs = TORVOROUtils.getTimeInMiliseconds() - TORVOROConst.timeBetweenAdsInMs;
            return 0;
        }
        long returnMs = TORVOROUtils.getTimeInMiliseconds() - lastTimeInMs;
        TORVOROBaseAbstract.d("ADS ===== " + returnMs);

        return returnMs;
    }

    protected long getTimeInMsSinceLastShow() {


        // Unlike the variant above, the first call starts counting from now, so later calls return
        // only the real time elapsed since this point.
        if (lastTimeInMs == -1) {
            TORVOROBaseAbstract.d("===== SHOW ADS AFTER DEF TIME ===== ");

            lastTimeInMs = TORVOROUtils.getTimeInMiliseconds();
            return 0;
        }

        long returnMs = TORVOROUtils.getTimeInMiliseconds() - lastTimeInMs;
        TORVOROBaseAbstract.d("ADS ===== " + returnMs);


        return returnMs;
    }

    public void updateAdsShowingTime() {
        // Called by both create methods when a provider is chosen, restarting the count for both
        // elapsed-time helpers.
        lastTimeInMs = TORVOROUtils.getTimeInMiliseconds();
    }
}
