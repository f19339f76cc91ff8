/*
 * Opens the events tab (tab 2) of the city settings and checks the third event row's name,
 * progress, coin reward, hidden claim button and mineral icon. Only five rows exist, so index 5 is
 * null. Switching to another tab and back must rebuild the rows as new objects.
 */
using UnityEngine;
using Xunit;

public class EventsTests
{
	[Fact]
	public void theEventsTabOfTheCitysSettingsListsFiveEventsWithTheirCoinRewardsAndRebuildsThemOnReopen()
	{
		GameRun.startCity();
		GameRun.closeTutorial();
		SettingsGUI settings = GameRun.openFromCity<SettingsGUI>("btnSettings");

		Assert.True(GameRun.tapTab(settings, 2));

		EventsGUI events = (EventsGUI)settings.getTab(2);
		Assert.True(events.gameObject.activeSelf);
		Assert.Null(events.getObjectAt(5));
		BtnEventScript third = events.getObjectAt(2).GetComponent<BtnEventScript>();
		Assert.Equal("BOMB 2", third.lName.text);
		Assert.Equal("534/644", third.lPercent.text);
		// The reward is two coins per unit of progress: 534 × 2 = 1068, shown in formatted form.
		Assert.Equal(GUtils.formatMoney(534 * 2), third.rewards[0].lValue.text);
		Assert.False(third.btnClaim.activeSelf);
		Assert.Same(FactoryWorldEarthSprite.factory().getMineral(3), third.icoSprite.sprite2D);

		long money = GC.game().money;
		// The claim button is hidden, so the tap fails and the money stays the same.
		Assert.False(GameRun.tap(third, "btnClaim"));
		Assert.Equal(money, GC.game().money);
		Assert.True(GameRun.tapTab(settings, 0));
		Assert.True(GameRun.tapTab(settings, 2));
		Assert.NotSame(third.gameObject, events.getObjectAt(2));
		Assert.Null(events.getObjectAt(5));
		Assert.Equal(0, Engine.exceptionCount);
	}
}
