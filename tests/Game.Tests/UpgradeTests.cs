/*
 * Buys digger upgrades, digger levels and item levels through the city screens and checks costs
 * and level caps. Two helpers open the start digger's card and then the preview for one upgrade.
 * Some steps call PlayerDiggerSettings directly to jump levels, then call showPreviewFor,
 * onShowUpdate or refresh so the open screen redraws before it is checked.
 */
using UnityEngine;
using Xunit;

public class UpgradeTests
{
	private static PlayerCardGUI openCard()
	{
		Assert.True(GameRun.tap(CityGUI.create(), "btnOurDiggers"));
		// The card is always opened for GameProgress.START_DIGGER, which is the digger
		// GC.cityDigger() returns in these tests.
		Assert.True(GameRun.tap(GameRun.button<BtnOurDiggerScript>(OurDiggerListUI.create(), GameProgress.START_DIGGER), "btnItem"));
		return PlayerCardGUI.create();
	}

	private static UpdatePreviewDiggerGUI openPreview(int upgradeID)
	{
		PlayerCardGUI card = openCard();
		Assert.True(GameRun.tapTab(card, 1));
		// Tab 1 of the card lists upgrades, and the button for upgradeID opens its details
		// preview.
		Assert.True(GameRun.tap(GameRun.button<BtnUpgradeDiggerScript>(card.getTab(1), upgradeID), "btnDetails"));
		return UpdatePreviewDiggerGUI.create();
	}

	[Fact]
	public void anUpgradeBoughtInThePreviewRaisesItsLevelAndTheDiggersCount()
	{
		GameRun.startCity();
		GameRun.closeTutorial();
		GUtils.changeValueFor(GameIds.Ico_Coins, 1000);
		UpdatePreviewDiggerGUI preview = openPreview(0);
		Assert.True(preview.isUIActive());
		Assert.True(preview.btnUpgrade.activeSelf);
		// With 1000 coins the first level costs 200. Buying it leaves 800 and raises the next
		// price to 220.
		Assert.Equal("200", preview.valueMoney.lValue.text);

		Assert.True(GameRun.tap(preview, "btnUpgrade"));
		Assert.Equal(1, GC.cityDigger().getLevelFor(GameIds.Ico_Digging_Power));
		Assert.Equal(800, GC.game().money);
		Assert.True(preview.isUIActive());
		// getLevelFor is zero-based while the label counts from one: stored level 1 shows as level
		// 2.
		Assert.Equal(TORVOROLoc.Get("global_lvl") + " 2", preview.lLevel.text);
		Assert.Equal("220", preview.valueMoney.lValue.text);
		BuyUpgradeGUI list = (BuyUpgradeGUI)PlayerCardGUI.create().getTab(1);
		Assert.Equal("1 / 10", list.upgradesIco.lValue.text);

		Assert.True(GameRun.tap(preview, "btnClose"));
		Assert.True(list.isUIActive());
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void anUpgradeIsRefusedWithoutMoneyAboveTheDiggerLevelCapAndAtItsLastLevel()
	{
		GameRun.startCity();
		GameRun.closeTutorial();
		// 199 is one coin below the 200 price, so the buy shows the not-enough-money dialog and
		// changes nothing.
		GUtils.changeValueFor(GameIds.Ico_Coins, 199);
		UpdatePreviewDiggerGUI preview = openPreview(0);
		Assert.True(GameRun.tap(preview, "btnUpgrade"));
		Assert.Equal(0, GC.cityDigger().getLevelFor(GameIds.Ico_Digging_Power));
		Assert.Equal(199, GC.game().money);
		Assert.Equal(TORVOROLoc.Get("dialog_not_enought_money_to_buy"), Object.FindObjectOfType<TORVORODialogBase>().lMessage.text);

		PlayerDiggerSettings digger = GC.cityDigger();
		for (int i = 0; i < 5; i++) {
			digger.upgradeLevelFor(GameIds.Ico_Digging_Power);
		}
		// Five direct upgrades stop at level 3. The cap comes from the digger level, and the
		// preview then refuses the button and shows lUpgradeText.
		Assert.Equal(3, digger.getLevelFor(GameIds.Ico_Digging_Power));
		preview.showPreviewFor(0);
		Assert.False(GameRun.tap(preview, "btnUpgrade"));
		Assert.True(preview.lUpgradeText.gameObject.activeSelf);

		for (int i = 0; i < 6; i++) {
			digger.upgradeDiggerLevel();
		}
		for (int i = 0; i < 10; i++) {
			digger.upgradeLevelFor(GameIds.Ico_Digging_Power);
		}
		// Six digger levels lift that cap, and ten more upgrades stop at 9, the upgrade's last
		// level. The preview then shows icoFull in place of the button.
		Assert.Equal(9, digger.getLevelFor(GameIds.Ico_Digging_Power));
		Assert.True(digger.isMaxUpgradeLevelFor(GameIds.Ico_Digging_Power));
		preview.showPreviewFor(0);
		Assert.True(preview.icoFull.activeSelf);
		Assert.False(preview.btnUpgrade.activeSelf);
	}

	[Fact]
	public void theDiggerLevelIsOfferedAfterItsUpgradesAndStopsAtTheLastLevelOfItsStars()
	{
		GameRun.startCity();
		GameRun.closeTutorial();
		PlayerDiggerSettings digger = GC.digger(GameProgress.START_DIGGER);
		// One level of each upgrade id 0 to 8 still leaves btnUpdate untappable. Once id 9 is also
		// raised, canUserUpgrade turns false and the digger-level button appears.
		for (int id = 0; id < 9; id++) {
			digger.upgradeLevelFor((GameIds)id);
		}
		DiggerStatsGUI stats = (DiggerStatsGUI)openCard().getTab(0);
		Assert.False(GameRun.tap(stats, "btnUpdate"));

		digger.upgradeLevelFor((GameIds)9);
		Assert.False(digger.canUserUpgrade());
		stats.onShowUpdate();
		Assert.True(stats.btnUpdate.gameObject.activeSelf);
		Assert.True(GameRun.tap(stats, "btnUpdate"));
		// With no coins or diamonds the level-up tap is taken but the level stays 0.
		Assert.Equal(0, digger.getCurrentLevel());

		GUtils.changeValueFor(GameIds.Ico_Coins, 2000);
		GUtils.changeValueFor(GameIds.Ico_Diamonds, 10);
		Assert.True(GameRun.tap(stats, "btnUpdate"));
		Assert.Equal(1, digger.getCurrentLevel());
		// Exactly 2000 coins and 10 diamonds pay for level 1, leaving both at zero. Upgrades are
		// then allowed again.
		Assert.Equal(0, GC.game().money + GC.game().diamonds);
		Assert.True(DialogShowUpdatesDataGUI.create().isUIActive());
		Assert.True(digger.canUserUpgrade());

		for (int i = 0; i < 10; i++) {
			digger.upgradeDiggerLevel();
		}
		// Ten level-ups stop at 6, the last level allowed for this digger, so the button is hidden
		// again.
		Assert.Equal(6, digger.getCurrentLevel());
		stats.onShowUpdate();
		Assert.False(stats.btnUpdate.gameObject.activeSelf);
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void experienceRaisesTheLevelThatUnlocksItemsAndAnItemUpgradesUntilItsLastLevel()
	{
		GameRun.startCity();
		GameRun.closeTutorial();
		// 909 experience gives user level 4. That is enough for item 3 to show goRequired but not
		// yet goLocked.
		GUtils.changeValueFor(GameIds.Ico_Exp, 909);
		Assert.Equal(4, GC.game().getUserLevel());
		Assert.True(GameRun.tap(CityGUI.create(), "btnItems"));
		System.Func<BtnUpgradeItemsScript> mega = () => GameRun.button<BtnUpgradeItemsScript>(UpgradeItemsGUI.create(), 3);
		Assert.True(mega().goRequired.activeSelf);
		Assert.False(mega().goLocked.activeSelf);

		GUtils.changeValueFor(GameIds.Ico_Exp, 1);
		Assert.Equal(5, GC.game().getUserLevel());
		// Reaching level 5 pays diamondsPerLevel for each of the 5 levels, on top of a starting
		// balance taken as zero.
		Assert.Equal(5 * TORVORO.data().getInt("diamondsPerLevel", 0), GC.game().diamonds);
		mega().refresh();
		Assert.True(mega().goLocked.activeSelf);

		// Tops diamonds up to exactly 25 + 5 + 10 + 20 + 40 = 100. Unlocking plus four upgrades
		// must spend all of it, and a fifth upgrade is refused at level 4.
		GUtils.changeValueFor(GameIds.Ico_Diamonds, 25 + 5 + 10 + 20 + 40 - GC.game().diamonds);
		Assert.True(GameRun.tap(mega(), "goLocked"));
		Assert.True(GC.game().isUnlockedAction((GameIds)3));
		Assert.True(mega().goNormal.activeSelf);
		for (int i = 0; i < 4; i++) {
			Assert.True(GameRun.tap(mega(), "goNormal"));
		}
		Assert.False(GameRun.tap(mega(), "goNormal"));
		Assert.Equal(4, GC.game().getActionLevelForId((GameIds)3));
		Assert.Equal(0, GC.game().diamonds);
		Assert.True(mega().goFull.activeSelf);
		Assert.Equal(0, Engine.exceptionCount);
	}
}
