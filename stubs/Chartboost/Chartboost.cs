// Stand-in for the Chartboost SDK: no ad is ever cached; a show answers through the didFailToLoad events.
#pragma warning disable CS0067 // events the game subscribes to that no signed-out or ad-less path raises
using System;

namespace ChartboostSDK
{
	public enum CBImpressionError
	{
		NoAdFound
	}

	public enum CBClickError
	{
		Internal
	}

	public class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation("Default");

		private readonly string name;

		private CBLocation(string name)
		{
			this.name = name;
		}

		public override string ToString()
		{
			return name;
		}
	}

	public static class Chartboost
	{
		public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
		public static event Action<CBLocation> didDismissInterstitial;
		public static event Action<CBLocation> didCloseInterstitial;
		public static event Action<CBLocation> didClickInterstitial;
		public static event Action<CBLocation> didCacheInterstitial;
		public static event Func<CBLocation, bool> shouldDisplayInterstitial;
		public static event Action<CBLocation, CBClickError> didFailToRecordClick;

		public static event Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;
		public static event Action<CBLocation> didDismissRewardedVideo;
		public static event Action<CBLocation> didCloseRewardedVideo;
		public static event Action<CBLocation> didClickRewardedVideo;
		public static event Action<CBLocation> didCacheRewardedVideo;
		public static event Func<CBLocation, bool> shouldDisplayRewardedVideo;
		public static event Action<CBLocation, int> didCompleteRewardedVideo;

		public static event Action<CBLocation> didCacheInPlay;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadInPlay;
		public static event Action didPauseClickForConfirmation;

		public static event Action<CBLocation> willDisplayVideo;

		public static bool autoCacheAds;
		public static bool requestInterstitialsInFirstSession;

		public static void setAutoCacheAds(bool autoCache)
		{
			autoCacheAds = autoCache;
		}

		public static void setShouldRequestInterstitialsInFirstSession(bool shouldRequest)
		{
			requestInterstitialsInFirstSession = shouldRequest;
		}

		public static bool hasInterstitial(CBLocation location)
		{
			return false;
		}

		public static bool hasRewardedVideo(CBLocation location)
		{
			return false;
		}

		/// <summary>
		/// Empty here, while the Chartboost SDK requests an ad for the location and answers with
		/// didCacheInterstitial or didFailToLoadInterstitial; cacheRewardedVideo below is empty in
		/// the same way.
		/// </summary>
		public static void cacheInterstitial(CBLocation location)
		{
		}

		public static void cacheRewardedVideo(CBLocation location)
		{
		}

		public static void showInterstitial(CBLocation location)
		{
			if (didFailToLoadInterstitial != null) {
				didFailToLoadInterstitial(location, CBImpressionError.NoAdFound);
			}
		}

		public static void showRewardedVideo(CBLocation location)
		{
			if (didFailToLoadRewardedVideo != null) {
				didFailToLoadRewardedVideo(location, CBImpressionError.NoAdFound);
			}
		}
	}
}
