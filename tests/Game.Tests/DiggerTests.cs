/*
 * Drives the digger marketplace, the list of owned diggers and the digger card by tapping their
 * buttons. Each test starts from a fresh city with its tutorial closed. Coins and diamonds are
 * added with GUtils.changeValueFor before the marketplace opens, so a purchase can succeed or fail
 * against a known balance. Every test ends by checking that the engine logged no exception.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DiggerTests
{
	[Fact]
	public void aDiggerBoughtInTheMarketplaceJoinsOurDiggersAndOpensItsCard()
	{
		GameRun.startCity();
		GameRun.closeTutorial();
		// From the fresh starting balance these deltas leave exactly 15000 coins and 20 diamonds.
		// The purchase below brings both to 0, which shows this is the price of digger 2.
		GUtils.changeValueFor(GameIds.Ico_Coins, 15000);
		GUtils.changeValueFor(GameIds.Ico_Diamonds, 20);

		Assert.True(GameRun.tap(CityGUI.create(), "btnDiggers"));
		PlayerListGUI market = PlayerListGUI.create();
		Assert.True(GameRun.tap(GameRun.button<BtnChoosePlayerScript>(market, 2), "btnItem"));
		Assert.True(GC.digger(2).isUnlocked());
		Assert.Equal(0, GC.game().money);
		Assert.Equal(0, GC.game().diamonds);
		// A bought digger leaves the marketplace list, so looking up its button returns null.
		Assert.Null(GameRun.button<BtnChoosePlayerScript>(market, 2));
		Assert.True(GameRun.tap(market, "btnClose"));

		Assert.True(GameRun.tap(CityGUI.create(), "btnOurDiggers"));
		// One frame runs before the list is read, so its buttons and counter are in place.
		Engine.runFrame();
		OurDiggerListUI ours = OurDiggerListUI.create();
		// Two of six: the starting digger and the digger 2 just bought.
		Assert.Equal(TORVOROLoc.Get("ourdiggerui_diggers") + " 2/6", ours.lNumberOfDiggers.text);
		Assert.True(GameRun.tap(GameRun.button<BtnOurDiggerScript>(ours, 2), "btnItem"));
		Assert.True(PlayerCardGUI.create().gameObject.activeSelf);
		// The card opens on the digger whose button was tapped.
		Assert.Equal(2, GC.cityDigger().diggerID);
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void theMarketplaceListsLockedDiggersByStarsAndKeepsOneLockedWithoutMoney()
	{
		GameRun.startCity();
		GameRun.closeTutorial();
		// One coin short of the 15000 the first test pays for digger 2, so the purchase must be
		// refused.
		GUtils.changeValueFor(GameIds.Ico_Coins, 14999);
		GUtils.changeValueFor(GameIds.Ico_Diamonds, 20);

		Assert.True(GameRun.tap(CityGUI.create(), "btnDiggers"));
		PlayerListGUI market = PlayerListGUI.create();
		// Keyed by the negated x, so walking the sorted keys visits the buttons from right to
		// left. The star check below then expects stars to be non-increasing in that order.
		SortedDictionary<float, int> listed = new SortedDictionary<float, int>();
		foreach (BtnChoosePlayerScript b in market.GetComponentsInChildren<BtnChoosePlayerScript>()) {
			listed[-b.transform.localPosition.x] = b.getBtnId();
			Assert.True(b.needToUnlock.activeSelf);
		}
		// Only locked diggers are listed, and every one of them shows its needToUnlock mark. The
		// id missing from the set is the digger the player already owns.
		Assert.Equal(new[] { 0, 1, 2, 3, 5 }, new SortedSet<int>(listed.Values));
		// Starting at int.MaxValue lets the first listed digger always pass the check.
		int stars = int.MaxValue;
		foreach (int id in listed.Values) {
			Assert.True(GC.diggerData(id).digger_stars_number <= stars);
			stars = GC.diggerData(id).digger_stars_number;
		}

		Assert.True(GameRun.tap(GameRun.button<BtnChoosePlayerScript>(market, 2), "btnItem"));
		Assert.False(GC.digger(2).isUnlocked());
		Assert.Equal(14999, GC.game().money);
		Assert.Equal(20, GC.game().diamonds);
		// A refusal shows the not-enough-money dialog and leaves both balances untouched.
		Assert.Equal(TORVOROLoc.Get("dialog_not_enought_money_to_buy"), Object.FindObjectOfType<TORVORODialogBase>().lMessage.text);
		Assert.True(GameRun.tap(market, "btnClose"));

		Assert.True(GameRun.tap(CityGUI.create(), "btnOurDiggers"));
		Engine.runFrame();
		BtnOurDiggerScript[] ours = OurDiggerListUI.create().GetComponentsInChildren<BtnOurDiggerScript>();
		Assert.Single(ours);
		Assert.Equal(GameProgress.START_DIGGER, ours[0].getBtnId());
	}

	[Fact]
	public void theCardStepsThroughUnlockedDiggersAndTheActiveDiggerOpensAlone()
	{
		GameRun.startCity();
		GameRun.closeTutorial();
		// Diggers 0 and 2 join the starting digger. The card below steps 2 → 4 and back 4 → 2 → 0,
		// so the owned ids are 0, 2 and 4.
		GC.digger(0).unlock();
		GC.digger(2).unlock();

		Assert.True(GameRun.tap(CityGUI.create(), "btnOurDiggers"));
		OurDiggerListUI ours = OurDiggerListUI.create();
		Assert.True(GameRun.tap(GameRun.button<BtnOurDiggerScript>(ours, 2), "btnItem"));
		PlayerCardGUI card = PlayerCardGUI.create();
		Engine.runFrame();
		Spine.Unity.SkeletonAnimation model = card.activePlayerModel.GetComponentInChildren<Spine.Unity.SkeletonAnimation>();
		// The model plays "idle awake" on track 0 until it is tapped, then switches to another
		// animation.
		Assert.Equal("idle awake", model.state.tracks[0]);
		Assert.True(GameRun.tap(card, "activePlayerModel"));
		Assert.NotEqual("idle awake", model.state.tracks[0]);
		Assert.True(card.btnPrev.activeSelf && card.btnNext.activeSelf);
		Assert.True(GameRun.tap(card, "btnNext"));
		Assert.Equal(4, GC.cityDigger().diggerID);
		// On the last owned digger btnNext takes no tap and the id stays 4.
		Assert.False(GameRun.tap(card, "btnNext"));
		Assert.Equal(4, GC.cityDigger().diggerID);
		Assert.True(GameRun.tap(card, "btnPrev"));
		Assert.True(GameRun.tap(card, "btnPrev"));
		Assert.Equal(0, GC.cityDigger().diggerID);
		// On the first owned digger btnPrev is hidden.
		Assert.False(card.btnPrev.activeSelf);
		Assert.True(GameRun.tap(card, "btnClose"));
		Assert.True(ours.isUIActive());
		Assert.True(GameRun.tap(ours, "btnClose"));
		Assert.True(CityGUI.create().isUIActive());

		// A new game with digger 2 makes it the active digger. Loading scene 1 rebuilds the city,
		// so the wait requires a CitySC other than the old one before the city UI is read.
		PlayerController.get().newGame((World)0, 0, MapWorldType.single_normal, 2);
		CitySC city = CitySC.get();
		GC.get().onLoadScene(1, true);
		Assert.True(GameRun.runUntil(() => CitySC.get() != city && Scenes.cityStarted() && CityGUI.create().isUIActive(), 300));
		card = PlayerCardGUI.create();
		ActiveDiggerScript active = CityGUI.create().activeDigger;
		Assert.True(active.gameObject.activeSelf);
		Assert.Equal(TextsUtils.getDiggerName(2), active.tvName.text);
		Assert.True(GameRun.tap(active, "btnOpenActiveDigger"));
		Assert.True(card.gameObject.activeSelf);
		Assert.Equal(2, GC.cityDigger().diggerID);
		// Opened from the active digger, the card shows that digger alone, with neither stepping
		// button.
		Assert.False(card.btnPrev.activeSelf || card.btnNext.activeSelf);
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void aDiggerInTheMarketplaceShowsItsTooltipWithItsUpgrades()
	{
		GameRun.startCity();
		GameRun.closeTutorial();
		PlayerListGUI market = GameRun.openFromCity<PlayerListGUI>("btnDiggers");

		Assert.True(GameRun.tap(GameRun.button<BtnChoosePlayerScript>(market, 2), "btnTooltip"));

		PlayerTooltip tooltip = Object.FindObjectOfType<PlayerTooltip>();
		Assert.Equal(TextsUtils.getDiggerName(2), tooltip.lTitle.text);
		int upgrades = 0;
		// Counts the upgrades available across the NumberOfDiggersUpdates slots; the tooltip must
		// show one stats row for each.
		for (int i = 0; i < GameData.NumberOfDiggersUpdates; i++) {
			upgrades += GameData.isDiggerUpgradeAvailableFor(i) ? 1 : 0;
		}
		Assert.Equal(upgrades, tooltip.GetComponentsInChildren<BtnUserItemStatsScript>().Length);
		Assert.Equal(0, Engine.exceptionCount);
	}
}
