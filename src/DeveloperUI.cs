/*
 * Debug buttons that edit the game state returned by GC.game() directly. They add to or zero
 * money, diamonds and wood, toggle the ads flag, lock, unlock or level up diggers, set the user
 * level, clear achievements, reset tutorial keys and trigger online saves and loads. Most handlers
 * end with saveConfig so the change persists. The currency handlers also call refreshCounters so
 * the displayed amounts update.
 */
using System;
using System.IO;
using UnityEngine;
public class DeveloperUI : TORVOROGuiPanelInterface
{
	public DeveloperUI()
	{
	}

	public void onClickedTestLoading()
	{
		GC.get().loadOnlineGameState();
	}

	public void onClickedTestSaving()
	{
		GC.get().saveOnlineGameState();
	}

	public void onClickedAddMoney()
	{
		GC.game().money += 650000L;
		GC.get().saveConfig();
		GC.get().refreshCounters();
	}

	public void onClickedAddDiamond()
	{
		GC.game().diamonds += 9000L;
		GC.get().saveConfig();
		GC.get().refreshCounters();
	}

	public void onClickedAddWoods()
	{
		GC.game().wood += 5000L;
		GC.get().saveConfig();
		GC.get().refreshCounters();
	}

	public void onClickedResetMoney()
	{
		GC.game().money = 0L;
		GC.get().saveConfig();
		GC.get().refreshCounters();
	}

	public void onClickedResetDiamond()
	{
		GC.game().diamonds = 0L;
		GC.get().saveConfig();
		GC.get().refreshCounters();
	}

	public void onClickedResetWoods()
	{
		GC.game().wood = 0L;
		GC.get().saveConfig();
		GC.get().refreshCounters();
	}

	public void onClickedReset()
	{
		// Full wipe: clears every PlayerPrefs key, recursively deletes the whole persistent data
		// directory, then quits the app.
		PlayerPrefs.DeleteAll();
		DirectoryInfo directoryInfo = new DirectoryInfo(Application.persistentDataPath);
		directoryInfo.Delete(true);
		GC.get().refreshCounters();
		Application.Quit();
	}

	public void onClickedResetTutorial()
	{
		PlayerPrefs.SetInt("tutorial_key", -1);
		PlayerPrefs.SetInt("gameTutorial", -1);
		PlayerPrefs.SetInt("cityTutorial", -1);
		PlayerPrefs.SetInt("baseTutorial", -1);
	}

	public void onClickedOnAds()
	{
		GC.game().areAdsAvailable = true;
		GC.get().saveConfig();
	}

	public void onClickedOffAds()
	{
		GC.game().areAdsAvailable = false;
		GC.get().saveConfig();
	}

	public void onClickedUnlockedDiggers()
	{
		for (int i = 0; i < GameData.getAllDiggersCount(); i++)
		{
			GC.digger(i).unlock();
		}
		GC.get().saveConfig();
	}

	public void onClickedLockDiggers()
	{
		for (int i = 0; i < GameData.getAllDiggersCount(); i++)
		{
			GC.digger(i).lockDigger();
		}
		// After every digger is locked, the start digger is unlocked again, so exactly that one
		// stays available.
		GC.digger(GameProgress.START_DIGGER).unlock();
		GC.get().saveConfig();
	}

	public void onClickedFullLevelDiggers()
	{
		for (int i = 0; i < GameData.getAllDiggersCount(); i++)
		{
			// Each digger is upgraded at most 20 times. The loop stops early at the first level
			// where canWeUpdateDiggerToTheNewLevel returns false.
			for (int j = 0; j < 20; j++)
			{
				if (!GC.digger(i).canWeUpdateDiggerToTheNewLevel())
				{
					break;
				}
				GC.digger(i).upgradeDiggerLevel();
			}
		}
		GC.get().saveConfig();
	}

	public void onClickedAddLevel()
	{
		// Experience is set to 100, not added, and the level rises by exactly one per click.
		GC.game().userExp = 100uL;
		GC.game().userLevel++;
		GC.get().saveConfig();
	}

	public void onClickedResetLevel()
	{
		GC.game().userExp = 0uL;
		GC.game().userLevel = 0;
		GC.get().saveConfig();
	}

	public void onClickedClearAchievement()
	{
		AchievementsUtils.resetAchievement();
		GC.get().saveConfig();
	}

	public void onClickedShowAds()
	{
		// Settings is hidden before the forced ad. delegateEndAds reopens it on tab 3 when the ad
		// ends.
		SettingsGUI.create().onHide();
		GameAds.get().delegateEndAds = delegate
		{
			SettingsGUI.create().onShow().openTab(3);
		};
		GameAds.get().forceOpenNormalAds();
	}
}
