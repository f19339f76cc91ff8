/*
 * Tests the settings panel, the pause panel and the music. They check that the music toggle
 * persists across a restart, and that the language and rate dialogs open and that the rate
 * dialog's OK pays diamonds. They walk the pause panel in the map and in a mining run, including
 * settings opened from it and a return to the city. The music tests check which scene track plays,
 * how playMusic treats the same clip and a new clip, that music off keeps everything silent, and
 * that an effect source is reused only once its sound has ended.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SettingsTests
{
	[Fact]
	public void theMusicToggleInSettingsTurnsMusicOffAndKeepsItAfterARestart()
	{
		GameRun.startCity();
		GameRun.closeTutorial();
		SettingsGUI settings = GameRun.openFromCity<SettingsGUI>("btnSettings");
		TORVOROGuiPanelInterface main = settings.getTab(SettingsTabGuiType.SETTINGS_TAB);
		// Finds the toggle by its child name "musicToggle" under the main tab.
		TORVOROToogleButtonScript toggle = main.transform.Find("musicToggle").GetComponent<TORVOROToogleButtonScript>();
		Assert.True(TORVORO.conf().isMusic);
		Assert.True(toggle.btnEnable.activeSelf);

		Assert.True(GameRun.tap(main, "musicToggle"));

		Assert.False(TORVORO.conf().isMusic);
		Assert.True(toggle.btnDisable.activeSelf);
		Assert.False(toggle.btnEnable.activeSelf);
		Assert.Equal(0, Engine.exceptionCount);

		// Restarts the city without fresh data: music stays off and sound is not affected.
		GameRun.startCity(false);
		Assert.False(TORVORO.conf().isMusic);
		Assert.True(TORVORO.conf().isSound);
	}

	[Fact]
	public void theSettingsOpenTheLanguageDialogAndTheRateDialogWhoseOKPays()
	{
		GameRun.startCity();
		GameRun.closeTutorial();
		TORVOROGuiPanelInterface main = GameRun.openFromCity<SettingsGUI>("btnSettings").getTab(SettingsTabGuiType.SETTINGS_TAB);

		Assert.True(GameRun.tap(main, "btnLanguages"));
		LanguageDialog languages = Object.FindObjectOfType<LanguageDialog>();
		Assert.True(languages.isUIActive());
		Assert.True(GameRun.tap(languages, "btnClose"));
		// Unity's overloaded == treats a destroyed object as null, so this shows that the dialog
		// was destroyed rather than hidden.
		Assert.True(languages == null);

		long diamonds = GC.game().diamonds;
		Assert.True(GameRun.tap(main, "btnRateGame"));
		TORVORODialogBase rate = Object.FindObjectOfType<TORVORODialogBase>();
		// The dialog found must be the one named after the rate prefab path.
		Assert.Equal("Prefab/Dialogs/DialogRate", rate.name);
		Assert.True(GameRun.tap(rate, "btnOK"));
		// OK pays diamondRateToAdd, or 30 if the key is missing, then hides the dialog and leaves
		// the settings tab active.
		Assert.Equal(diamonds + TORVORO.data().getInt("diamondRateToAdd", 30), GC.game().diamonds);
		Assert.False(rate.gameObject.activeSelf);
		Assert.True(main.isUIActive());
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void pauseInTheMapResumesOpensSettingsAndLeavesToTheCity()
	{
		GameRun.startCity();
		PlayerController.get().newGame((World)0, 0, MapWorldType.single_normal, 0);
		// Starts a new game and loads scene 3, then waits until the map controller exists and the
		// state is GameRun.
		GC.get().onLoadScene(3, true);
		Assert.True(GameRun.runUntil(() => MapSC.get() != null && ZalveTixSceneController.mainGameState == ZalveTixStatus.GameRun, 120));
		Assert.True(GameRun.tap(MapUI.create(), "btnPause"));
		PauseGUI pause = PauseGUI.create();
		Assert.True(pause.gameObject.activeSelf);
		// While the pause panel is open, the map UI is hidden, and Continue shows it again.
		Assert.False(MapUI.create().gameObject.activeSelf);
		Assert.True(GameRun.tap(pause, "btnContinue"));
		Assert.False(pause.gameObject.activeSelf);
		Assert.True(MapUI.create().gameObject.activeSelf);

		Assert.True(GameRun.tap(MapUI.create(), "btnPause"));
		// Settings replaces the pause panel, and closing settings brings the pause panel back.
		Assert.True(GameRun.tap(pause, "btnSettings"));
		SettingsGUI settings = SettingsGUI.create();
		Assert.True(settings.getTab(SettingsTabGuiType.SETTINGS_TAB).gameObject.activeSelf);
		Assert.False(pause.gameObject.activeSelf);
		Assert.True(GameRun.tap(settings, "btnClose"));
		Assert.True(pause.gameObject.activeSelf);

		Assert.True(GameRun.tap(pause, "btnMainMenu"));
		Assert.True(GameRun.runUntil(Scenes.cityStarted, 300));
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void eachSceneFadesToItsOwnTrackFromTheCityToTheGameAndBackThroughThePause()
	{
		AudioClip[] tracks = null;
		AudioSource music = null;
		MiningRun.startGame(delegate {
			// Tracks and source are captured in the start callback so the city track, index 1, can
			// be checked before the game scene starts.
			tracks = FactorySound.factory().sceneMusic;
			music = TORVOROSoundManager.sound().musicSource;
			Assert.True(GameRun.runUntil(() => music.isPlaying && music.clip == tracks[1], 60));
		});
		// The game scene switches to track 2 and its volume is above zero once the fade has
		// finished.
		Assert.True(GameRun.runUntil(() => music.isPlaying && music.clip == tracks[2] && music.volume > 0f, 100));

		Assert.True(MiningRun.tap("btnPause"));
		Assert.True(GameRun.tap(PauseGUI.create(), "btnMainMenu"));
		Assert.True(GameRun.runUntil(Scenes.cityStarted, 300));
		// After returning to the city through the pause, track 1 plays again.
		Assert.True(GameRun.runUntil(() => music.isPlaying && music.clip == tracks[1] && music.volume > 0f, 100));
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void theSettingsOpenedFromThePauseGoBackToItAndItsContinueRunsTheGameAgain()
	{
		MiningRun.startGame();
		Assert.True(MiningRun.tap("btnPause"));
		PauseGUI pause = PauseGUI.create();
		Assert.True(GameRun.tap(pause, "btnSettings"));
		Assert.True(GameRun.tap(SettingsGUI.create(), "btnClose"));
		Assert.True(pause.gameObject.activeSelf);

		Assert.True(GameRun.tap(pause, "btnContinue"));
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(ZalveTixStatus.GameRun, ZalveTixSceneController.mainGameState);
		// Continue from the pause resumes time, sets the state to GameRun and reopens the game UI.
		Assert.True(UIController.getUI().isGameUIOpened());
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void aNewTrackFadesTheOldOneAndMusicOffKeepsEveryTrackSilent()
	{
		GameRun.startCity();
		GameRun.closeTutorial();
		TORVOROSoundManager sound = TORVOROSoundManager.sound();
		AudioClip cityTrack = FactorySound.factory().sceneMusic[1];
		// Any clip that differs from the city track can serve as the new track.
		AudioClip gameTrack = new AudioClip();
		AudioSource source = sound.playMusic(cityTrack, 0.8f);
		// Replaying the clip that is already playing only changes the volume, on the same source.
		sound.playMusic(cityTrack, 0.5f);
		Assert.True(source.isPlaying);
		Assert.Equal(0.5f, source.volume);

		sound.playMusic(gameTrack, 0.7f);
		// A different clip is not swapped in at once: the old one keeps playing during the fade,
		// and the new one takes over within 100 frames at the requested volume.
		Assert.Same(cityTrack, source.clip);
		Assert.True(GameRun.runUntil(() => source.clip == gameTrack, 100));
		Assert.True(source.isPlaying);
		Assert.Equal(0.7f, source.volume);

		SettingsGUI settings = GameRun.openFromCity<SettingsGUI>("btnSettings");
		Assert.True(GameRun.tap(settings.getTab(SettingsTabGuiType.SETTINGS_TAB), "musicToggle"));
		// With music off, playback stops, and neither playMusic nor resumeMusic starts it again or
		// changes the clip.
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
		// Advances 60 frames so the city music has started.
		GameRun.runUntil(() => false, 60);
		Assert.True(sound.musicSource.isPlaying);
		Assert.Same(factory.sceneMusic[1], sound.musicSource.clip);

		for (int i = 0; i < 4; i++) {
			factory.playClickButton();
		}
		factory.playChangeTab();
		// While the four click sounds are still playing, the tab sound gets no dynamic source.
		Assert.DoesNotContain(sound.dynamicSource, source => source.clip == factory.changeTab);

		GameRun.runUntil(() => false, 30);
		factory.playChangeTab();
		// After 30 frames the click sounds have ended, and the tab sound plays on a source they
		// released.
		Assert.Contains(sound.dynamicSource, source => source.isPlaying && source.clip == factory.changeTab);
		Assert.Equal(0, Engine.exceptionCount);
	}
}
