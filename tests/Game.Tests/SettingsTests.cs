using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SettingsTests
{
	[Fact]
	public void theMusicToggleInSettingsTurnsMusicOffAndKeepsItAfterARestart()
	{
		GameRun.startCity();
		SettingsGUI settings = (SettingsGUI)CitySC.get().openSettings();
		GameObject music = settings.getTab(SettingsTabGuiType.SETTINGS_TAB).transform.Find("musicToggle").gameObject;
		TORVOROToogleButtonScript toggle = music.GetComponent<TORVOROToogleButtonScript>();
		Assert.True(TORVORO.conf().isMusic);
		Assert.True(toggle.btnEnable.activeSelf);

		music.SendMessage("OnClick");

		Assert.False(TORVORO.conf().isMusic);
		Assert.True(toggle.btnDisable.activeSelf);
		Assert.False(toggle.btnEnable.activeSelf);
		Assert.Equal(0, Engine.exceptionCount);

		GameRun.startCity(false);
		Assert.False(TORVORO.conf().isMusic);
		Assert.True(TORVORO.conf().isSound);
	}

	[Fact]
	public void pauseInTheMapResumesOpensSettingsAndLeavesToTheCity()
	{
		GameRun.startCity();
		PlayerController.get().newGame((World)0, 0, MapWorldType.single_normal, 0);
		GC.get().onLoadScene(3, true);
		Assert.True(GameRun.runUntil(() => MapSC.get() != null && ZalveTixceneController.mainGameState == ZalveTixtatus.GameRun, 120));
		MapSC.get().onClickedPause();
		PauseGUI pause = PauseGUI.create();
		Assert.True(pause.gameObject.activeSelf);
		Assert.False(MapUI.create().gameObject.activeSelf);
		pause.onClickedContinue();
		Assert.False(pause.gameObject.activeSelf);
		Assert.True(MapUI.create().gameObject.activeSelf);

		MapSC.get().onClickedPause();
		pause.onClickedSettings();
		SettingsGUI settings = SettingsGUI.create();
		Assert.True(settings.getTab(SettingsTabGuiType.SETTINGS_TAB).gameObject.activeSelf);
		Assert.False(pause.gameObject.activeSelf);
		settings.onClickClose();
		Assert.True(pause.gameObject.activeSelf);

		pause.onClickedMainMenu();
		Assert.True(GameRun.runUntil(Scenes.cityStarted, 300));
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void aNewTrackFadesTheOldOneAndMusicOffKeepsEveryTrackSilent()
	{
		GameRun.startCity();
		TORVOROSoundManager sound = TORVOROSoundManager.sound();
		AudioClip cityTrack = FactorySound.factory().sceneMusic[1];
		AudioClip gameTrack = new AudioClip();
		AudioSource source = sound.playMusic(cityTrack, 0.8f);
		sound.playMusic(cityTrack, 0.5f);
		Assert.True(source.isPlaying);
		Assert.Equal(0.5f, source.volume);

		sound.playMusic(gameTrack, 0.7f);
		Assert.Same(cityTrack, source.clip);
		Assert.True(GameRun.runUntil(() => source.clip == gameTrack, 100));
		Assert.True(source.isPlaying);
		Assert.Equal(0.7f, source.volume);

		SettingsGUI settings = (SettingsGUI)CitySC.get().openSettings();
		settings.getTab(SettingsTabGuiType.SETTINGS_TAB).transform.Find("musicToggle").gameObject.SendMessage("OnClick");
		Assert.False(source.isPlaying);
		sound.playMusic(cityTrack, 1f);
		Assert.False(source.isPlaying);
		Assert.Same(gameTrack, source.clip);
		sound.resumeMusic();
		Assert.False(source.isPlaying);
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void theCityPlaysItsMusicAndAnEffectThatHasEndedLeavesItsSourceToTheNext()
	{
		GameRun.startCity();
		TORVOROSoundManager sound = TORVOROSoundManager.sound();
		FactorySound factory = FactorySound.factory();
		Engine.runFrames(60);
		Assert.True(sound.musicSource.isPlaying);
		Assert.Same(factory.sceneMusic[1], sound.musicSource.clip);

		for (int i = 0; i < 4; i++) {
			factory.playClickButton();
		}
		factory.playChangeTab();
		Assert.DoesNotContain(sound.dynamicSource, source => source.clip == factory.changeTab);

		Engine.runFrames(30);
		factory.playChangeTab();
		Assert.Contains(sound.dynamicSource, source => source.isPlaying && source.clip == factory.changeTab);
		Assert.Equal(0, Engine.exceptionCount);
	}
}
