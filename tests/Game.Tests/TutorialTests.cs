/*
 * Checks that a new player sees the city tutorial dialog, which blocks the city UI and camera
 * movement until OK is tapped. A second city start, passing false, shows no tutorial.
 */
using UnityEngine;
using Xunit;

public class TutorialTests
{
	[Fact]
	public void aNewPlayerSeesTheCityTutorialOnceAndItsOkOpensTheCity()
	{
		GameRun.startCity();
		TORVORODialogBase tutorial = Object.FindObjectOfType<TORVORODialogBase>();
		Assert.True(tutorial.isUIActive());
		Assert.Equal(TORVOROLoc.Get("tutorial_cityTutorial"), tutorial.lMessage.text);
		Assert.False(CityGUI.create().gameObject.activeSelf);
		Assert.False(TutorialController.get().allowMoveCamera);

		Assert.True(GameRun.tap(tutorial, "btnOK"));
		Assert.True(CityGUI.create().isUIActive());
		Assert.True(TutorialController.get().allowMoveCamera);

		GameRun.startCity(false);
		Assert.Null(Object.FindObjectOfType<TORVORODialogBase>());
		Assert.True(CityGUI.create().isUIActive());
		Assert.Equal(0, Engine.exceptionCount);
	}
}
