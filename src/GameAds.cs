/*
 * Decides whether a requested ad proceeds to loading. Reward ads always start the loading
 * indicator and return false. Other ads return true without loading when they are not forced and
 * fewer than gameSessionToNextAds sessions have passed, or too little time has passed since the
 * last show. Closing an ad stops the indicator.
 */
using UnityEngine;

public class GameAds : TORVOROAds {
	protected override void onAwake() {
	}

	protected override bool onPreOpenAds(bool isForceShow, bool isReward) {
		if (isReward) {
			TORVORO.instance().startLoadingADS();
			return false;
		}

		TORVOROBaseAbstract.d(">> GAME PLAYS: " + gameSessions);

		if (!isForceShow) {
			if (gameSessions < TORVOROConst.gameSessionToNextAds)
				return true;

			long timeSinceLastShow = getTimeInMsSinceLastShow();
			if (timeSinceLastShow < TORVOROConst.timeBetweenAdsInMs)
				return true;
		}
		
		TORVORO.instance().startLoadingADS();
		return false;
	}
	
	protected override void onCloseAds() {
		TORVORO.instance().stopLoadingADS();
	}

	public void onClickClosedAds() {
		closeAdsAndCallDelegates();
	}

	/// <summary>
	/// Hides the base get and casts the shared _ads instance, so that instance must be a GameAds.
	/// </summary>
	public static new GameAds get() {
		return (GameAds)_ads;
	}
}
