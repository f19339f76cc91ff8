using System.IO;
using UnityEngine;
using Xunit;

public class DeveloperTests
{
	private static DeveloperUI openDeveloperPanel()
	{
		GameRun.startCity();
		SettingsGUI settings = (SettingsGUI)CitySC.get().openSettings();
		settings.openTab(3);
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

		developer.onClickedAddMoney();
		developer.onClickedAddDiamond();
		developer.onClickedResetWoods();

		Assert.Equal(money + 650000, GC.game().money);
		Assert.Equal(diamonds + 9000, GC.game().diamonds);
		Assert.Equal(0, GC.game().wood);
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void lockingTheDiggersKeepsTheStartDiggerAndFullLevelStopsAtEachMaximum()
	{
		DeveloperUI developer = openDeveloperPanel();
		int count = GameData.getAllDiggersCount();

		developer.onClickedUnlockedDiggers();
		for (int i = 0; i < count; i++) {
			Assert.True(GC.digger(i).isUnlocked());
		}
		developer.onClickedLockDiggers();
		for (int i = 0; i < count; i++) {
			Assert.Equal(i == 4, GC.digger(i).isUnlocked());
		}
		developer.onClickedFullLevelDiggers();
		for (int i = 0; i < count; i++) {
			Assert.True(GC.digger(i).isMaxDiggerLevel());
		}
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void showAdsReturnsToTheDeveloperTabAndResetWipesTheSavesAndQuits()
	{
		DeveloperUI developer = openDeveloperPanel();

		developer.onClickedShowAds();

		Assert.True(developer.gameObject.activeSelf);
		Assert.Equal(3, SettingsGUI.create().getOpenedTab());
		developer.onClickedResetTutorial();
		Assert.Equal(-1, PlayerPrefs.GetInt("cityTutorial", 0));

		GameRun.waitForChecks();
		developer.onClickedReset();
		Assert.False(Directory.Exists(Application.persistentDataPath));
		Assert.True(Engine.quitRequested);
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void aTutorialResetInTheDeveloperTabIsKeptOverARestart()
	{
		GameRun.startCity();
		GameRun.closeTutorial();
		SettingsGUI settings = (SettingsGUI)CitySC.get().openSettings();
		Assert.True(GameRun.tapTab(settings, 3));

		((DeveloperUI)settings.getTab(3)).onClickedResetTutorial();
		GameRun.startCity(false);

		Assert.Equal(TORVOROLoc.Get("tutorial_cityTutorial"), Object.FindObjectOfType<TORVORODialogBase>().lMessage.text);
		Assert.Equal(0, Engine.exceptionCount);
	}
}
