/*
 * Exercises the game's own-ad flow against a local test server. listOwnAd writes a one-entry ad
 * list into the server's ADS folder, and startCityWithOwnAd also drops in the ad image and waits
 * for the game to save a copy. The tests then start the city online and check when the ad panel
 * shows, when its image is saved, and how closing or skipping ads returns control to the city.
 * Dispose stops the server only when a test started one. Every test ends by requiring that the
 * engine recorded no exceptions.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class AdsTests : IDisposable
{
	/// <summary>
	/// Root folder returned by GameRun.startServer. It stays null in tests that never list an ad,
	/// which is how Dispose knows whether there is a server to stop.
	/// </summary>
	private string server;

	public void Dispose()
	{
		if (server != null) {
			GameRun.stopServer();
		}
	}

	// The server lists one own ad, other_game, and has a folder for its images.
	private void listOwnAd()
	{
		server = GameRun.startServer();
		// The images folder must exist so a test can later place the ad image in it.
		Directory.CreateDirectory(Path.Combine(server, "ADS", "images"));
		File.WriteAllText(Path.Combine(server, "ADS", "ads.php"), "{\"version\":\"1\",\"status\":\"OK\",\"response\":[{\"name\":\"other_game\",\"android\":\"market://details?id=other\"}]}");
	}

	// A first start online with one own ad on the server, whose image the game keeps.
	private void startCityWithOwnAd()
	{
		listOwnAd();
		// The image on the server carries an _l suffix, while the copy the game keeps, checked
		// below, is other_game.jpg in gameSavePath.
		File.WriteAllBytes(Path.Combine(server, "ADS", "images", "other_game_l.jpg"), new byte[] { 0xff, 0xd8, 0xff, 0xe0 });
		// Set before startCity, so the first start already counts as online.
		TORVOROConst.isInternetConnection = true;
		GameRun.startCity();
		GameRun.closeTutorial();
		// Until this copy is on disk, a restart shows no ad (see the second test).
		Assert.True(GameRun.runUntil(() => File.Exists(TORVOROConst.gameSavePath + "other_game.jpg"), 100));
	}

	[Fact]
	public void aReturningPlayerOnlineSeesTheOwnAdAndClosingItShowsTheCity()
	{
		startCityWithOwnAd();

		// The false argument gives the returning-player start that these tests rely on.
		GameRun.startCity(false);
		GameRun.waitForChecks();
		Assert.True(TORVOROConst.isInternetConnection);
		TORVOROAdsGuiPanelInterface ad = UnityEngine.Object.FindObjectOfType<TORVOROAdsGuiPanelInterface>();
		Assert.True(ad.gameObject.activeInHierarchy);
		// While the ad panel is shown, the city UI stays hidden.
		Assert.False(CityGUI.create().gameObject.activeSelf);

		Assert.True(GameRun.tap(ad, "btnClose"));
		Assert.True(CityGUI.create().isUIActive());
		// After the ad is closed, the own-ad component is disabled again.
		Assert.False(TORVOROOurAds.ads().enabled);
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void anAdImageMissingOnTheServerIsNotKeptAndAnImageNotYetOnDiskEndsTheAdStepOnce()
	{
		listOwnAd();
		TORVOROConst.isInternetConnection = true;
		GameRun.startCity();
		GameRun.closeTutorial();
		// The image is not yet on the server. After the download is logged and one more frame has
		// run, no local copy exists.
		Assert.True(GameRun.runUntil(() => log().Contains("Downloading ads image..."), 100));
		Engine.runFrame();
		Assert.False(File.Exists(TORVOROConst.gameSavePath + "other_game.jpg"));

		File.WriteAllBytes(Path.Combine(server, "ADS", "images", "other_game_l.jpg"), new byte[] { 0xff, 0xd8, 0xff, 0xe0 });
		// The image is now on the server, but no copy is on disk, so the restart shows no ad and
		// the city appears at once while the image downloads behind it.
		GameRun.startCity(false);
		Assert.Null(shownAd());
		Assert.True(CityGUI.create().isUIActive());
		Assert.True(GameRun.runUntil(() => File.Exists(TORVOROConst.gameSavePath + "other_game.jpg"), 100));
		Engine.runFrame();
		// Split yields one more piece than there are matches, so subtracting 1 counts them. For
		// example, one log line gives two pieces and a count of 1. The city UI must start from the
		// ad step exactly once.
		Assert.Equal(1, log().Split("Starting City UI from Ads").Length - 1);
		Assert.True(CityGUI.create().isUIActive());
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void aReturningPlayerWhoseAdListIsFetchedAgainStillSeesTheAd()
	{
		startCityWithOwnAd();

		// A last_sync of 0 makes the restart fetch the ad list again, as the logged "Rechecking
		// new ads" confirms.
		PlayerPrefs.SetString("last_sync", "0");
		GameRun.startCity(false);
		Assert.Contains("Rechecking new ads", log());
		Assert.NotNull(shownAd());
		Assert.True(GameRun.tap(shownAd(), "btnClose"));
		Assert.True(CityGUI.create().isUIActive());
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void aBuildingOpensItsPanelAfterTheAdStepAndClosingItReturnsToTheCity()
	{
		GameRun.startCity();
		GameRun.closeTutorial();
		CityGUI city = CityGUI.create();
		Assert.True(city.isUIActive());
		// The session counter must grow by exactly one when a building opens its panel.
		long sessions = GameAds.get().gameSessions;

		GameRun.tapBuilding(BuildingInMapType.BuildingGemsStore);

		GemsGUI shop = GemsGUI.create();
		Assert.True(shop.gameObject.activeSelf);
		Assert.False(city.gameObject.activeSelf);
		Assert.Equal(sessions + 1, GameAds.get().gameSessions);
		Assert.True(GameRun.tap(shop, "btnClose"));
		Assert.True(city.isUIActive());
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void withNoAdReadyTheRewardedAdIsNotOfferedAndAForcedAdEndsOnce()
	{
		GameRun.startCity();
		GameRun.closeTutorial();
		CityGUI city = CityGUI.create();
		int ends = 0;
		// goOnline sets the connection flag. The finally block clears it even when an assertion
		// fails.
		GameRun.goOnline();
		try {
			city.onShow();
			// With no ad ready, the rewarded-ad button does not take the tap.
			Assert.False(GameRun.tap(city, "btnGameAds"));

			// The delegate is set before the ad is forced, so the count below sees the single end
			// call.
			GameAds.get().delegateEndAds = delegate { ends++; };
			GameAds.get().forceOpenNormalAds();
		} finally {
			TORVOROConst.isInternetConnection = false;
		}
		Assert.Equal(1, ends);
		Assert.False(GameAds.get().isAdsVisibleOrOpen());
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void skippedAdsStillRunTheirEndDelegate()
	{
		GameRun.startCity();
		// The own-ad component is disabled, yet showAds still calls its end delegate straight
		// away.
		Assert.False(TORVOROOurAds.ads().enabled);
		bool ourEnded = false;
		TORVOROOurAds.ads().showAds(delegate { ourEnded = true; });
		Assert.True(ourEnded);

		// With areAdsAvailable false, showGameAds calls its delegate without counting a game
		// session.
		GC.game().areAdsAvailable = false;
		long sessions = GameAds.get().gameSessions;
		bool ended = false;
		GC.get().showGameAds(delegate { ended = true; });
		Assert.True(ended);
		Assert.Equal(sessions, GameAds.get().gameSessions);
		Assert.Equal(0, Engine.exceptionCount);
	}

	private static string log()
	{
		// Reads the whole game log file as text.
		return File.ReadAllText(TORVOROConst.gameSavePath + TORVOROFilesUtils.LOG_FILE);
	}

	private static TORVOROAdsGuiPanelInterface shownAd()
	{
		TORVOROAdsGuiPanelInterface ad = UnityEngine.Object.FindObjectOfType<TORVOROAdsGuiPanelInterface>();
		// Returns null both when no ad panel exists and when one exists but is inactive.
		return ad != null && ad.gameObject.activeInHierarchy ? ad : null;
	}
}
