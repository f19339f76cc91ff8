using UnityEngine;
using Xunit;

public class EventsTests
{
	[Fact]
	public void theEventsTabListsFiveEventsWithTheirCoinRewardsAndRebuildsThemOnReopen()
	{
		GameRun.startCity();
		PlayerController.get().newGame((World)0, 0, MapWorldType.single_normal, 0);
		GC.get().onLoadScene(3, true);
		Assert.True(GameRun.runUntil(() => MapSC.get() != null && ZalveTixceneController.mainGameState == ZalveTixtatus.GameRun, 120));
		Assert.True(GameRun.tap(MapUI.create(), "btnPause"));
		Assert.True(GameRun.tap(PauseGUI.create(), "btnSettings"));
		SettingsGUI settings = SettingsGUI.create();

		settings.openTab(2);

		EventsGUI events = (EventsGUI)settings.getTab(2);
		Assert.True(events.gameObject.activeSelf);
		Assert.Null(events.getObjectAt(5));
		BtnEventScript third = events.getObjectAt(2).GetComponent<BtnEventScript>();
		Assert.Equal("BOMB 2", third.lName.text);
		Assert.Equal("534/644", third.lPercent.text);
		Assert.Equal(GUtils.formatMoney(534 * 2), third.rewards[0].lValue.text);
		Assert.False(third.btnClaim.activeSelf);
		Assert.Same(FactoryWorldEarthSprite.factory().getMineral(3), third.icoSprite.sprite2D);

		long money = GC.game().money;
		third.onClickedButton();
		Assert.Equal(money, GC.game().money);
		settings.openTab(0);
		settings.openTab(2);
		Assert.NotSame(third.gameObject, events.getObjectAt(2));
		Assert.Null(events.getObjectAt(5));
		Assert.Equal(0, Engine.exceptionCount);
	}
}
