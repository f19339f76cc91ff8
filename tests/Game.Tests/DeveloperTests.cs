/*
 * Opens the settings panel's developer tab, index 3, from the city and taps its buttons. The
 * checks cover fixed currency adds and resets, the digger lock, unlock and full-level buttons, and
 * the show-ads round trip. They also cover a tutorial reset kept over a restart, and the full
 * reset that deletes the persistent data folder and asks the engine to quit.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class DeveloperTests
{
	private static DeveloperUI openDeveloperPanel()
	{
		GameRun.startCity();
		GameRun.closeTutorial();
		SettingsGUI settings = GameRun.openFromCity<SettingsGUI>("btnSettings");
		Assert.True(GameRun.tapTab(settings, 3));
		DeveloperUI developer = (DeveloperUI)settings.getTab(3);
		Assert.True(developer.gameObject.activeSelf);
		return developer;
	}

	[Fact]
	public void theDeveloperPanelAddsAndResetsCurrencies()
	{
		DeveloperUI developer = openDeveloperPanel();
		long money = GC.game().money;
		long diamonds = GC.game().diamonds;

		Assert.True(GameRun.tap(developer, "btnAddMoney"));
		Assert.True(GameRun.tap(developer, "btnAddDiamond"));
		Assert.True(GameRun.tap(developer, "btnResetWoods"));

		// Fixed amounts: Add Money gives 650000 and Add Diamond gives 9000. Reset Woods sets wood
		// to 0, and Add Woods then brings it to 5000.
		Assert.Equal(money + 650000, GC.game().money);
		Assert.Equal(diamonds + 9000, GC.game().diamonds);
		Assert.Equal(0, GC.game().wood);
		Assert.True(GameRun.tap(developer, "btnAddWoods"));
		Assert.Equal(5000, GC.game().wood);
		Assert.True(GameRun.tap(developer, "btnResetMoney"));
		Assert.True(GameRun.tap(developer, "btnResetDiamond"));
		Assert.Equal(0, GC.game().money);
		Assert.Equal(0, GC.game().diamonds);
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void lockingTheDiggersKeepsTheStartDiggerAndFullLevelStopsAtEachMaximum()
	{
		DeveloperUI developer = openDeveloperPanel();
		int count = GameData.getAllDiggersCount();

		Assert.True(GameRun.tap(developer, "btnUnlockedDiggers"));
		for (int i = 0; i < count; i++) {
			Assert.True(GC.digger(i).isUnlocked());
		}
		Assert.True(GameRun.tap(developer, "btnLockDiggers"));
		for (int i = 0; i < count; i++) {
			// Locking keeps only the digger at index 4 unlocked.
			Assert.Equal(i == 4, GC.digger(i).isUnlocked());
		}
		Assert.True(GameRun.tap(developer, "btnFullLevelDiggers"));
		for (int i = 0; i < count; i++) {
			Assert.True(GC.digger(i).isMaxDiggerLevel());
		}
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void showAdsReturnsToTheDeveloperTabAndResetWipesTheSavesAndQuits()
	{
		DeveloperUI developer = openDeveloperPanel();

		Assert.True(GameRun.tap(developer, "btnShowAds"));

		// After the ad, the developer tab is still the one open.
		Assert.True(developer.gameObject.activeSelf);
		Assert.Equal(3, SettingsGUI.create().getOpenedTab());
		Assert.True(GameRun.tap(developer, "btnResetTutorial"));
		// The tutorial reset stores -1 under cityTutorial.
		Assert.Equal(-1, PlayerPrefs.GetInt("cityTutorial", 0));

		GameRun.waitForChecks();
		Assert.True(GameRun.tap(developer, "btnReset"));
		// Reset deletes the whole persistent data folder and requests a quit.
		Assert.False(Directory.Exists(Application.persistentDataPath));
		Assert.True(Engine.quitRequested);
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void aTutorialResetInTheDeveloperTabIsKeptOverARestart()
	{
		GameRun.startCity();
		GameRun.closeTutorial();
		SettingsGUI settings = GameRun.openFromCity<SettingsGUI>("btnSettings");
		Assert.True(GameRun.tapTab(settings, 3));

		Assert.True(GameRun.tap(settings.getTab(3), "btnResetTutorial"));
		// After the restart, the city tutorial dialog shows again.
		GameRun.startCity(false);

		Assert.Equal(TORVOROLoc.Get("tutorial_cityTutorial"), Object.FindObjectOfType<TORVORODialogBase>().lMessage.text);
		Assert.Equal(0, Engine.exceptionCount);
	}
}
