/*
 * Drives the shop screens through GameRun taps and checks balances in GC.game() before and after
 * each purchase. Store purchases go through UM_InAppPurchaseManager.Client. A pack is granted only
 * when the client is online and the item was marked bought with MarkPurchasedByTest. Each online
 * section ends in a finally that sets TORVOROConst.isInternetConnection back to false, so later
 * steps and tests start offline. Every test ends by requiring Engine.exceptionCount to be zero.
 */
using UnityEngine;
using Xunit;

public class ShopTests
{
	[Fact]
	public void aDiamondPackIsGrantedOnlyWhenTheStoreReportsItBought()
	{
		GameRun.startCity();
		GameRun.closeTutorial();
		GameRun.tapBuilding(BuildingInMapType.BuildingGemsStore);
		GemsGUI shop = GemsGUI.create();
		Assert.True(shop.gameObject.activeSelf);
		DiamondsGUI page = (DiamondsGUI)shop.getTab(0);
		BtnDiamondsScript pack = (BtnDiamondsScript)page.buttonsBuying[1];
		// Index 4 of the diamonds page is a BtnCustomDiamondScript, not a BtnDiamondsScript like
		// index 1, so its labels are checked separately.
		BtnCustomDiamondScript megaPack = (BtnCustomDiamondScript)page.buttonsBuying[4];
		Assert.Equal("x 700", megaPack.lToAdd.text);
		Assert.StartsWith("+ 300 ", megaPack.lGratis.text);
		// This balance is the baseline that both the refused tap and the granted tap are measured
		// against.
		long diamonds = GC.game().diamonds;
		GameRun.goOnline();
		try {
			Assert.True(GameRun.tap(pack, "btnBuy"));
			// The condition is always false, so this just lets 10 steps pass for any pending store
			// reply before the balance is compared.
			GameRun.runUntil(() => false, 10);
			Assert.Equal(diamonds, GC.game().diamonds);

			// A tap only credits a pack once the store client reports its id as bought. The first
			// tap above proves that being online alone grants nothing.
			UM_InAppPurchaseManager.Client.MarkPurchasedByTest(GameData.skiDiamondsPacks[1]);
			Assert.True(GameRun.tap(pack, "btnBuy"));
		} finally {
			TORVOROConst.isInternetConnection = false;
		}

		// The credited amount is element 0 of row 1 of diamondsPacks, the row matching pack index
		// 1 and skiDiamondsPacks[1].
		Assert.Equal(diamonds + TORVORO.data().getIArrayValue("diamondsPacks", 1, 0), GC.game().diamonds);
		GlobalRewardAchieveGUI reward = GlobalRewardAchieveGUI.create();
		Assert.True(reward.gameObject.activeSelf);
		// The reward window may not accept a close tap right away, so the tap is retried for up to
		// 60 steps.
		Assert.True(GameRun.runUntil(() => GameRun.tap(reward, "btnClose"), 60));
		Assert.False(reward.gameObject.activeSelf);
		Assert.True(GameRun.tap(shop, "btnClose"));
		Assert.True(CityGUI.create().isUIActive());
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void moneyPacksKeepTheirCooldownAndThePaidOnesCostDiamonds()
	{
		GameRun.startCity();
		GameRun.closeTutorial();
		MoneyGUI money = GameRun.openFromCity<MoneyGUI>("moneyCounter");
		long coins = GC.game().money;

		// Pack 0 needs no diamonds. Claiming it adds element 0 of moneyPacks row 0 and then puts
		// it on cooldown, so the second claim is refused.
		Assert.True(GameRun.tap(money.moneyInsideUI.buttonsBuying[0], "btnClaim"));

		Assert.Equal(coins + TORVORO.data().getIArrayValue("moneyPacks", 0, 0), GC.game().money);
		Assert.False(GC.game().isFreeRewardAvailableFor(0));
		Assert.False(GameRun.tap(money.moneyInsideUI.buttonsBuying[0], "btnClaim"));
		BtnPacksScript paid = (BtnPacksScript)money.moneyInsideUI.buttonsBuying[1];
		int price = TORVORO.data().getIArrayValue("moneyPacksCosts", 1, 0);
		// One diamond short of the price: the tap is still accepted, but no coins are added and
		// the pack stays available.
		GC.game().diamonds = price - 1;
		coins = GC.game().money;
		Assert.True(GameRun.tap(paid, "btnClaim"));
		Assert.Equal(coins, GC.game().money);
		Assert.True(GC.game().isFreeRewardAvailableFor(1));

		// With exactly the price, the claim takes every diamond (balance 0), adds moneyPacks row
		// 1, and starts that pack's cooldown.
		GC.game().diamonds = price;
		Assert.True(GameRun.tap(paid, "btnClaim"));
		Assert.Equal(coins + TORVORO.data().getIArrayValue("moneyPacks", 1, 0), GC.game().money);
		Assert.Equal(0, GC.game().diamonds);
		Assert.False(GC.game().isFreeRewardAvailableFor(1));
		Assert.True(GameRun.tap(money, "btnClose"));
		Assert.False(money.gameObject.activeSelf);
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void offlinePurchasesGrantNothing()
	{
		GameRun.startCity();
		GameRun.closeTutorial();
		GameRun.tapBuilding(BuildingInMapType.BuildingGemsStore);
		GemsGUI shop = GemsGUI.create();
		Assert.True(GameRun.tapTab(shop, 1));
		Assert.True(shop.getTab(1).gameObject.activeSelf);
		BtnMultiPackScript pack = (BtnMultiPackScript)((DiamondsGUI)shop.getTab(1)).buttonsBuying[0];
		// The pack is marked bought but the client stays offline, so the tap must switch the shop
		// to its no-internet view and grant no coins.
		UM_InAppPurchaseManager.Client.MarkPurchasedByTest(GameData.skiMultiSpecialPacks[0]);
		long coins = GC.game().money;

		Assert.True(GameRun.tap(pack, "btnBuy"));

		Assert.Equal(coins, GC.game().money);
		Assert.True(shop.viewForNoInternet.activeSelf);
		Assert.False(shop.viewNormal.activeSelf);
		TORVORODialogBase dialog = TORVORODialog.CreateViewAsDialog<TORVORODialogBase>("Prefab/Dialogs/DialogAutoOKNO");
		Assert.True(dialog.gameObject.activeSelf);
		Assert.Equal(TORVOROLocalization.Get("dialog_no_internet"), dialog.lMessage.text);
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void theGamesPauseRemovesAdsOnceBoughtAndLeavesToTheCity()
	{
		MiningRun.startGame();
		Assert.True(MiningRun.tap("btnPause"));
		PauseGUI pause = PauseGUI.create();
		// Same two-phase check as the diamond pack: an online tap on an item not yet bought leaves
		// ads on, and the pause window stays open within 10 steps.
		GameRun.goOnline();
		try {
			Assert.True(GameRun.tap(pause, "btnRemoveAds"));
			Assert.True(GameRun.runUntil(() => pause.gameObject.activeSelf, 10));
			Assert.False(GC.get().areAdsRemoved());

			UM_InAppPurchaseManager.Client.MarkPurchasedByTest(GameData.skiRemoveAds);
			Assert.True(GameRun.tap(pause, "btnRemoveAds"));
		} finally {
			TORVOROConst.isInternetConnection = false;
		}
		Assert.True(GC.get().areAdsRemoved());

		Assert.True(GameRun.tap(pause, "btnMainMenu"));
		// Leaving from the pause menu loads the city scene, which can take up to 300 steps.
		Assert.True(GameRun.runUntil(Scenes.cityStarted, 300));
		Assert.Equal(0, Engine.exceptionCount);
	}
}
