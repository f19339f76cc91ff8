/*
 * Checks that starting from scene zero loads the static game data, writes the config save and
 * lands in the city scene (build index 1). It also checks that an exception thrown in a
 * TORVOROThread finish delegate is caught and counted in Engine.exceptionCount instead of
 * escaping.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
	[Fact]
	public void sceneZeroLoadsTheDataAndOpensTheCity()
	{
		GameRun.startCity();

		Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
		Assert.NotNull(GC.get());
		Assert.NotNull(CitySC.get());
		Assert.NotNull(Object.FindObjectOfType<TORVORODialogBase>());
		Assert.Equal(6, GameData.getAllDiggersCount());
		Assert.NotEmpty(GameData.worldPartArray);
		Assert.True(TORVOROFilesUtils.ExistSave("gameConfigSave", string.Empty));
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void aDelegateThatThrowsWhenItsWorkIsDoneIsCountedAsAnException()
	{
		GameRun.startCity();

		TORVOROThread.onStart(CitySC.get(), null, delegate { throw new System.InvalidOperationException("finish"); });

		// The delegate runs after the thread work ends, so the count is polled for up to 30 steps.
		// It must then be exactly 1, meaning the throw was counted once.
		Assert.True(GameRun.runUntil(() => Engine.exceptionCount > 0, 30));
		Assert.Equal(1, Engine.exceptionCount);
	}
}
