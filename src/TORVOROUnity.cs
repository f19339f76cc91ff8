/*
 * Adapts Unity Ads to TORVOROAdsBase for non-rewarded ads only. Start initializes the SDK with
 * androidGameId, the availability check retries initialization and asks whether zoneID is ready,
 * and onShowNormalAds shows that zone with a callback that reports the outcome to TORVOROAds once
 * per show.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class TORVOROUnity : TORVOROAdsBase
{
	private bool testMode = false;
	private bool wasEnded = false;

	public string androidGameId = string.Empty;
	public string iosGameId = string.Empty;
	public string zoneID = string.Empty;

	void Start()
	{
		string gameId = androidGameId;

		if (gameId == null) return;
		
		if (Advertisement.isInitialized)
		{
			TORVOROBaseAbstract.d("Unity ads is initialized");
		} 
		else if (Advertisement.isSupported)
		{
			Advertisement.Initialize(gameId, testMode);
		}
		else
		{
			TORVOROBaseAbstract.w("Unity ads is no supported");
		}
	}
	
	public override bool isRewardAdsAvailable ()
	{
		// unity doesn't have reward ads...
		return false;
	}
	
	public override bool isNormalAdsAvailable()
	{
		// check initialization...
		if (!Advertisement.isInitialized)
		{
			Advertisement.Initialize(androidGameId, testMode);
			// Returns false right after starting initialization, even if it completes quickly; a
			// later call can succeed.
			return false;
		}
		
		// returns true if there is ads in downloaded state + if Advertisement is initialized...	
		return (Advertisement.isInitialized && Advertisement.IsReady(zoneID));
	}
	
	public override bool onShowNormalAds()
	{
		if (!Advertisement.IsReady(zoneID))
		{
			return false;
		}

		TORVOROBaseAbstract.d("ADS UNITY");
		
		var options = new ShowOptions { resultCallback = HandleShowResult };

		// Reset before Show so that the guard in HandleShowResult lets exactly one result through
		// for each show.
		wasEnded = false;

		Advertisement.Show(zoneID, options);

		return true;
	}

	public override bool onShowRewardAds()
	{
		return false;
	}

	private void HandleShowResult(ShowResult result)
	{
		if(wasEnded) 
		{
			// do not call more than once...
			return;
		}
		wasEnded = true;

		switch (result)
		{
		// Only a finished ad records the showing time; a skipped or failed ad only closes.
		case ShowResult.Finished:
			TORVOROAds.ads().updateAdsShowingTime();
			// close ads...
			TORVOROAds.ads().closeAdsAndCallDelegates();
			break;
		case ShowResult.Skipped:
			// close ads and return call delegates
			TORVOROAds.ads().closeAdsAndCallDelegates();
			break;
		case ShowResult.Failed:
			TORVOROAds.ads().closeAdsAndCallDelegates();
			break;
		}
	}
}
