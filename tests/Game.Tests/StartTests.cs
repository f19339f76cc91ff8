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
}
