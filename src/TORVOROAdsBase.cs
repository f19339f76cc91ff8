/*
 * Base for one ad provider that TORVOROAds finds on its GameObject; subclasses report availability
 * and show ads, and on Awake delegate removal runs before setup.
 */
using UnityEngine;

public abstract class TORVOROAdsBase : MonoBehaviour
{
    protected bool isAdsOpen;

    protected TORVOROAdsBase() {
    }

    public virtual bool isAdsVisibleOrOpen() {
        return isAdsOpen;
    }

    void Awake()
    {
        removeDelegates();
        setupDelegates();
    }

    protected virtual void setupDelegates() {
    }

    protected virtual void removeDelegates() {
    }

    public abstract bool isRewardAdsAvailable();
    public abstract bool isNormalAdsAvailable();

    /// <summary>
    /// Returning false makes TORVOROAds try the next provider.
    /// </summary>
    public virtual bool onShowNormalAds() {
        return false;
    }

    /// <summary>
    /// The default refuses, so createRewardAds returns false when this provider is chosen.
    /// </summary>
    public virtual bool onShowRewardAds() {
        return false;
    }
}
