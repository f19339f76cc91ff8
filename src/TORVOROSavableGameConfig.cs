using System;

/// <summary>
/// The player's settings and the framework's bookkeeping, saved by TORVORO as "gameConfigSave".
/// Dates are seconds since the Unix epoch; 0 means never.
/// </summary>
public class TORVOROSavableGameConfig
{
	public const long SECONDS_IN_DAY = 24 * 60 * 60;

	public string userID;
	public string language;

	public bool isSound = true;
	public bool isMusic = true;
	public bool isVibrate = true;

	public long saveSync = 0;
	public int apiSaveVersion = 0;
	public int apiTranslationVersion = 0;

	public bool wasRateClicked = false;
	public int rewardListID = 0;
	public int dailyRewardNumberId = 0;

	public long timeLastOpenApp = 0;
	public long timeLastShowRateDialog = 0;
	public long timeLastDailyReward = 0;

	public void incSync()
	{
		saveSync++;
	}

	/// <summary>
	/// Called at every start: notes the opening, and on the first one starts the clock of the rate
	/// dialog so it is not offered before a day of play.
	/// </summary>
	public void recountGameConfigTimes()
	{
		timeLastOpenApp = TORVOROUtils.getTimeInSeconds();

		if (timeLastShowRateDialog == 0) {
			timeLastShowRateDialog = timeLastOpenApp;
		}
	}

	public void updateLanguage(string newLanguage)
	{
		language = newLanguage;
		TORVOROLocalization.Set(language);
		TORVORO.instance().saveConfig();

		if (TORVOROFontMgr.mgr() != null) {
			TORVOROFontMgr.mgr().forceNotifyRefreshFont();
		}
	}

	/// <summary>
	/// Once a day at most, and never after the player rated the game.
	/// </summary>
	public bool canShowRateDialog()
	{
		if (wasRateClicked) {
			return false;
		}

		return TORVOROUtils.getTimeInSeconds() - timeLastShowRateDialog >= SECONDS_IN_DAY;
	}

	public void updateLastShowRateDialogDate()
	{
		timeLastShowRateDialog = TORVOROUtils.getTimeInSeconds();
	}

	/// <summary>
	/// Once a calendar day (local time).
	/// </summary>
	public bool canShowDailyRewardDialog()
	{
		if (timeLastDailyReward == 0) {
			return true;
		}

		return toLocalDate(timeLastDailyReward) != toLocalDate(TORVOROUtils.getTimeInSeconds());
	}

	public void updateDailyRewardLastDate()
	{
		timeLastDailyReward = TORVOROUtils.getTimeInSeconds();
		dailyRewardNumberId++;
	}

	private static DateTime toLocalDate(long seconds)
	{
		return DateTimeOffset.FromUnixTimeSeconds(seconds).LocalDateTime.Date;
	}
}
