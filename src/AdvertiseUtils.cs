/*
 * Rate-limits two kinds of ads with counters kept in PlayerPrefs as "period|count" strings. The
 * save-life ad allows three per clock hour, and the rewards ad allows five per day of the month.
 * Each can* method resets the stored counter when the saved period differs from the current one.
 * Each increment* method adds one, starting at 1 in a new period.
 */
using UnityEngine;

public class AdvertiseUtils
{
	private static int rightNowHour()
	{
		return System.DateTime.Now.Hour;
	}
	
	private static bool isTheSameHour(int toCheck)
	{
		if(rightNowHour() == toCheck)
		   return true;

		return false;
	}
	public static bool canShowSaveLifeAds()
	{
		// The default "0|0" gives hour 0 and count 0 on first run. Only the hour is stored and
		// compared, so the same hour on a later day still matches and keeps the old count.
		string[] data = PlayerPrefs.GetString("resquLife", "0|0").Split('|');
		
		int visitCount = int.Parse(data[1]);
		int hour = int.Parse(data[0]);
		
		if(!isTheSameHour(hour))
		{
			hour = rightNowHour();
			visitCount = 0;
			PlayerPrefs.SetString("resquLife", string.Empty + hour + "|" + visitCount);
			PlayerPrefs.Save();
			
			return true;
		}
		
		// With a limit of 3, counts 0 to 2 allow another ad and count 3 blocks until the hour
		// changes.
		if(visitCount >= 3)
			return false;
		
		return true;
	}
	
	public static void incrementSaveLifeAds()
	{
		string[] data = PlayerPrefs.GetString("resquLife", "0|0").Split('|');
		
		int visitCount = int.Parse(data[1]);
		int hour = int.Parse(data[0]);
		
		if(!isTheSameHour(hour))
		{
			hour = rightNowHour();
			visitCount = 1;
		}
		else
			++visitCount;
		
		PlayerPrefs.SetString("resquLife", string.Empty + hour + "|" + visitCount);
		PlayerPrefs.Save();
	}

	private static int todayDay()
	{
		return System.DateTime.Now.Day;
	}

	private static bool isToday(int toCheck)
	{
		if(todayDay() == toCheck)
			return true;
		
		return false;
	}

	public static bool canShowRewardsAds()
	{
		string[] data = PlayerPrefs.GetString("rewardsDaily", "0|0").Split('|');
		
		int visitCount = int.Parse(data[1]);
		// Only the day of the month is kept, so the same date in a different month reads as today.
		int day = int.Parse(data[0]);
		
		if(!isToday(day))
		{
			day = todayDay();
			visitCount = 0;
			PlayerPrefs.SetString("rewardsDaily", string.Empty + day + "|" + visitCount);
			PlayerPrefs.Save();
			
			return true;
		}
		
		if(visitCount >= 5)
			return false;
		
		return true;
	}
	
	public static void incrementRewardsAds()
	{
		string[] data = PlayerPrefs.GetString("rewardsDaily", "0|0").Split('|');
		
		int visitCount = int.Parse(data[1]);
		int day = int.Parse(data[0]);
		
		if(!isToday(day))
		{
			day = todayDay();
			visitCount = 1;
		}
		else
			++visitCount;
		
		PlayerPrefs.SetString("rewardsDaily", string.Empty + day + "|" + visitCount);
		PlayerPrefs.Save();
	}
}
