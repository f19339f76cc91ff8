using UnityEngine;
using System;

/// <summary>
/// Base of the manager: the game services it must provide, and the static log used by the whole
/// game. Every line also goes to the log file through TORVOROLogController.
/// </summary>
public abstract class TORVOROBaseAbstract : MonoBehaviour
{
	#region services

	public abstract bool isPlayerConnected();
	public abstract void initGameCenter();
	public abstract void showAchievements();
	public abstract void unloadAchievementsFor(string achievementID);
	public abstract void showLeaderboards();
	public abstract void submitScoreFor(string leaderboard, long newScore, DelegateOnFinishAction finishDelegate);
	public abstract string getUsername();

	protected abstract void onConnected();

	#endregion

	#region in-apps

	protected abstract void addIAPS();
	protected abstract void addNewInApp(string newSKI);
	protected abstract void onPurchased(string productId, bool wasPurchased);

	public abstract void onPurchaseItem(string ski, DelegateOnFinishBuying fDel);
	public abstract void restorePurchase();
	public abstract bool isProductBought(string fullVersionId);
	public abstract string getProductPriceFor(string ski);

	#endregion

	#region log

	public static void d(string text)
	{
		TORVOROLogController.logd(text);
	}

	/// <summary>
	/// Debug line carrying a tag, so one feature's lines can be picked out of the log.
	/// </summary>
	public static void fd(string text, string tag)
	{
		TORVOROLogController.logd(tag + " " + text);
	}

	public static void i(string text)
	{
		TORVOROLogController.logi(text);
	}

	public static void w(string text)
	{
		TORVOROLogController.logw(text);
	}

	public static void e(string text)
	{
		TORVOROLogController.loge(text);
	}

	public static void exc(Exception ex, string text = null)
	{
		TORVOROLogController.logexc(ex, text);
	}

	#endregion
}
