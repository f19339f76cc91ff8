/*
 * Adapts the Chartboost SDK to the TORVOROAdsBase interface for interstitials and rewarded videos,
 * always at the default location. The availability checks ask the SDK whether an ad is cached and
 * request one when none is ready, and the show methods reuse those checks before asking the SDK to
 * display. The SDK reports results through static events, which setupDelegates subscribes and
 * removeDelegates unsubscribes. The handlers log every event and forward dismissals, closes,
 * clicks, completions and rewarded load failures to the shared TORVOROAds instance. Start turns on
 * automatic caching and requests one ad of each kind.
 */
using UnityEngine;
using ChartboostSDK;

public class TORVOROChartboost : TORVOROAdsBase
{	public TORVOROChartboost()
	{
	}

	public override bool isNormalAdsAvailable ()
	{
		// When an interstitial is already cached, this returns true without starting a new
		// request. Otherwise the request below starts a load so that a later call can succeed.
		if (Chartboost.hasInterstitial(CBLocation.Default)) 
		{
			return true;
		}
		Chartboost.cacheInterstitial(CBLocation.Default);
		return false;
	}
	public override bool isRewardAdsAvailable ()
	{
		// The cache request runs on every call, whether or not a video is already cached, and
		// comes before the check.
		Chartboost.cacheRewardedVideo( CBLocation.Default );
		return Chartboost.hasRewardedVideo(CBLocation.Default);
	}
	public override bool onShowNormalAds ()
	{
		// isNormalAdsAvailable already requests an interstitial when none is cached, so the
		// request on the failure path below is a second one.
		if (isNormalAdsAvailable ()) 
		{
			TORVOROBaseAbstract.d("We have an Chartboost interstitial and showing it right now");
			// Returning true only means the show was requested; the end of the ad arrives later
			// through the close, dismiss or click handlers.
			Chartboost.showInterstitial(CBLocation.Default);
			return true;
		}
		
		TORVOROBaseAbstract.w("No chartboost interstitial ads....");
		Chartboost.cacheInterstitial(CBLocation.Default);
		return false;
	}
	public override bool onShowRewardAds ()
	{
		if(isRewardAdsAvailable()) 
		{			
			TORVOROBaseAbstract.d("We have an reward video and showing it right now");
			// The reward outcome is not returned here; it comes back through
			// didCompleteRewardedVideo or didClickRewardedVideo (passing true) or through a
			// dismissal or close (passing false).
			Chartboost.showRewardedVideo(CBLocation.Default);
			return true;
		}

		TORVOROBaseAbstract.w("No chartboost interstitial ads....");
		Chartboost.cacheRewardedVideo (CBLocation.Default);
		return false;
	}

	private void Start ()
	{
		// Cache the very first interstitial.
		Chartboost.setAutoCacheAds (true);
		// Allows interstitial requests during the first session, so the cache calls that follow
		// can be served right after launch.
		Chartboost.setShouldRequestInterstitialsInFirstSession (true);
		Chartboost.cacheInterstitial (CBLocation.Default);
		Chartboost.cacheRewardedVideo (CBLocation.Default);
	}

	private void didDismissRewardedVideo(CBLocation location)
	{
		// Both dismissal and close record the showing time and then end the reward flow with
		// false, the value that a completed video passes as true.
		TORVOROBaseAbstract.d("didDismissRewardedVideo: " + location);
		// We should close all ads...
		TORVOROAds.ads().updateAdsShowingTime();
		TORVOROAds.ads().closeRewardsAdsAndCallDelegates(false);
	}
	private void didCloseRewardedVideo(CBLocation location)
	{
		TORVOROBaseAbstract.d("didCloseRewardedVideo: " + location);
		// We should close all ads...
		TORVOROAds.ads().updateAdsShowingTime();
		TORVOROAds.ads().closeRewardsAdsAndCallDelegates(false);
	}

	private void didDismissInterstitial(CBLocation location)
	{
		TORVOROBaseAbstract.d("didDismissInterstitial: "+location);
		// We should close all ads...
		TORVOROAds.ads().updateAdsShowingTime();
		TORVOROAds.ads().closeAdsAndCallDelegates();
	}
	private void didCloseInterstitial(CBLocation location)
	{
		TORVOROBaseAbstract.d("didCloseInterstitial: "+location);
		// We should close all ads...
		TORVOROAds.ads().updateAdsShowingTime();
		TORVOROAds.ads().closeAdsAndCallDelegates();
	}
	private void didClickInterstitial(CBLocation location) 
	{
		// A click ends the interstitial flow without calling updateAdsShowingTime, unlike
		// dismissal and close.
		TORVOROBaseAbstract.d("didClickInterstitial: "+location);
		// We should close all ads...
		TORVOROAds.ads().closeAdsAndCallDelegates();
	}
	// reward delegates
	private void didCompleteRewardedVideo(CBLocation location, int reward)
	{
		// The reward amount is only logged; the closing call passes just true.
		TORVOROBaseAbstract.d("didCompleteRewardedVideo: " + location + " " + reward);
		// We should close all ads...
		TORVOROAds.ads().closeRewardsAdsAndCallDelegates(true);
	}
	private void didClickRewardedVideo(CBLocation location)
	{
		TORVOROBaseAbstract.d("didClickRewardedVideo: " + location);
		// We should close all ads...
		TORVOROAds.ads().closeRewardsAdsAndCallDelegates(true);
	}

	private void didFailToLoadInterstitial(CBLocation location, CBImpressionError error)
	{
		// The format call is wrapped so that an exception thrown while building the message is
		// logged through Debug.LogException and does not escape the SDK callback.
		try
		{
			TORVOROBaseAbstract.d(string.Format("didFailToLoadInterstitial: {0} at location {1}", error, location));
		}
		catch(System.Exception e)
		{
			Debug.LogException(e);
		}
	}
	private void didFailToLoadInPlay(CBLocation location, CBImpressionError error)
	{
		TORVOROBaseAbstract.d(string.Format("didFailToLoadInPlay: {0} at location: {1}", error, location));
	}

	private void didFailToLoadRewardedVideo(CBLocation location, CBImpressionError error)
	{
		try
		{
			TORVOROBaseAbstract.d(string.Format("didFailToLoadRewardedVideo: {0} at location {1}", error, location));
		}
		catch(System.Exception e)
		{
			Debug.LogException(e);
		}

		// A failed rewarded load ends the reward flow with false, so a caller waiting on the show
		// is released. Interstitial and in-play load failures only log.
		TORVOROAds.ads().closeRewardsAdsAndCallDelegates(false);
	}

	private void didFailToRecordClick(CBLocation location, CBClickError error)
	{
		try
		{
			TORVOROBaseAbstract.d(string.Format("didFailToRecordClick: {0} at location: {1}", error, location));
		}
		catch(System.Exception e)
		{
			Debug.LogException(e);
		}
	}

	private void didCacheInterstitial(CBLocation location) 
	{
		TORVOROBaseAbstract.d("didCacheInterstitial: "+location);
	}
	/// <summary>
	/// Returning true lets every interstitial the SDK asks about be displayed;
	/// shouldDisplayRewardedVideo does the same for rewarded videos.
	/// </summary>
	private bool shouldDisplayInterstitial(CBLocation location) 
	{
		TORVOROBaseAbstract.d("shouldDisplayInterstitial @" + location);
		return true;
	}

	private bool shouldDisplayRewardedVideo(CBLocation location) 
	{
		TORVOROBaseAbstract.d("shouldDisplayRewardedVideo @" + location);
		return true;
	}
	private void didCacheRewardedVideo(CBLocation location)
	{
		TORVOROBaseAbstract.d("didCacheRewardedVideo: " + location);
	}
	private void didDisplayRewardedVideo(CBLocation location)
	{
		TORVOROBaseAbstract.d("didDisplayRewardedVideo: " + location);
	}
	private void didCacheInPlay(CBLocation location)
	{
		TORVOROBaseAbstract.d("didCacheInPlay called: " + location);
	}
	private void didPauseClickForConfirmation()
	{
		TORVOROBaseAbstract.d("didPauseClickForConfirmation called");
	}

	private void willDisplayVideo(CBLocation location)
	{
		TORVOROBaseAbstract.d("willDisplayVideo: " + location);
	}

	/// <summary>
	/// Subscribes eighteen handlers to static SDK events, and removeDelegates removes the same
	/// eighteen. Because the events are static, the two lists must stay in step: a handler left
	/// subscribed keeps this object reachable and still fires.
	/// </summary>
	protected override void setupDelegates()
	{
		Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
		Chartboost.didDismissInterstitial += didDismissInterstitial;
		Chartboost.didCloseInterstitial += didCloseInterstitial;
		Chartboost.didClickInterstitial += didClickInterstitial;
		Chartboost.didCacheInterstitial += didCacheInterstitial;
		Chartboost.shouldDisplayInterstitial += shouldDisplayInterstitial;
		Chartboost.didFailToRecordClick += didFailToRecordClick;

		Chartboost.didFailToLoadRewardedVideo += didFailToLoadRewardedVideo;
		Chartboost.didDismissRewardedVideo += didDismissRewardedVideo;
		Chartboost.didCloseRewardedVideo += didCloseRewardedVideo;
		Chartboost.didClickRewardedVideo += didClickRewardedVideo;
		Chartboost.didCacheRewardedVideo += didCacheRewardedVideo;
		Chartboost.shouldDisplayRewardedVideo += shouldDisplayRewardedVideo;
		Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;

		Chartboost.didCacheInPlay += didCacheInPlay;
		Chartboost.didFailToLoadInPlay += didFailToLoadInPlay;
		Chartboost.didPauseClickForConfirmation += didPauseClickForConfirmation;

		Chartboost.willDisplayVideo += willDisplayVideo;
	}

	protected override void removeDelegates()
	{
		Chartboost.didFailToLoadInterstitial -= didFailToLoadInterstitial;
		Chartboost.didDismissInterstitial -= didDismissInterstitial;
		Chartboost.didCloseInterstitial -= didCloseInterstitial;
		Chartboost.didClickInterstitial -= didClickInterstitial;
		Chartboost.didCacheInterstitial -= didCacheInterstitial;
		Chartboost.shouldDisplayInterstitial -= shouldDisplayInterstitial;
		Chartboost.didFailToRecordClick -= didFailToRecordClick;

		Chartboost.didFailToLoadRewardedVideo -= didFailToLoadRewardedVideo;
		Chartboost.didDismissRewardedVideo -= didDismissRewardedVideo;
		Chartboost.didCloseRewardedVideo -= didCloseRewardedVideo;
		Chartboost.didClickRewardedVideo -= didClickRewardedVideo;
		Chartboost.didCacheRewardedVideo -= didCacheRewardedVideo;
		Chartboost.shouldDisplayRewardedVideo -= shouldDisplayRewardedVideo;
		Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;

		Chartboost.didCacheInPlay -= didCacheInPlay;
		Chartboost.didFailToLoadInPlay -= didFailToLoadInPlay;
		Chartboost.didPauseClickForConfirmation -= didPauseClickForConfirmation;

		Chartboost.willDisplayVideo -= willDisplayVideo;
	}
}
