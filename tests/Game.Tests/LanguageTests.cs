/*
 * Checks how a language is chosen at first start and from the settings dialog. Each test uses a
 * localization table rewritten with a second column, Polski, that translates only global_lvl. Each
 * test resets the game data, writes that table, and restores English in a finally block so later
 * tests read English texts.
 */
using System.Reflection;
using System.Text;
using AvoEx;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LanguageTests
{
	[Fact]
	public void aLanguagePickedAtTheFirstOpenIsShownAndKept()
	{
		try {
			GameRun.reset();
			saveTwoLanguages();
			Scenes.register();
			SceneManager.LoadScene(0);
			Transform buttons = null;
			// Polls until the first-start picker shows both language buttons. The city must not
			// start before a pick is made.
			Assert.True(GameRun.runUntil(() => (buttons = pickerButtons()) != null && buttons.childCount == 2, 200));
			Assert.False(Scenes.cityStarted());

			Assert.True(GameRun.tap(buttons.GetChild(1).gameObject));
			Assert.True(GameRun.runUntil(Scenes.cityStarted, 600));
			Assert.Equal("Polski", TORVORO.conf().language);
			Assert.Equal("Poz", TORVOROLoc.Get("global_lvl"));
			// Keys without a Polski text fall back to English.
			Assert.Equal("Depth", TORVOROLoc.Get("global_deep"));

			// Restarting on the same data keeps the chosen language.
			GameRun.startCity(newData: false);
			Assert.Equal("Polski", TORVORO.conf().language);
			Assert.Equal("Poz", TORVOROLoc.Get("global_lvl"));
			Assert.Equal(0, Engine.exceptionCount);
		} finally {
			restoreEnglish();
		}
	}

	[Fact]
	public void theLanguageDialogSwitchesTheTextsOfTheLabels()
	{
		try {
			GameRun.reset();
			saveTwoLanguages();
			// The saved config picks Polski before the city starts.
			TORVOROFilesUtils.Save<GameConfig>(new GameConfig { language = "Polski" }, "gameConfigSave", string.Empty);
			GameRun.startCity(newData: false);
			GameRun.closeTutorial();
			GameObject labelObject = new GameObject("label");
			labelObject.AddComponent<UILabel>();
			labelObject.AddComponent<TORVOROFont>().localizeKey = "global_lvl";
			// One frame lets the TORVOROFont component set the label's text.
			Engine.runFrame();
			Assert.Equal("Poz", labelObject.GetComponent<UILabel>().text);

			Assert.True(GameRun.tap(GameRun.openFromCity<SettingsGUI>("btnSettings").getTab(SettingsTabGuiType.SETTINGS_TAB), "btnLanguages"));
			LanguageDialog dialog = Object.FindObjectOfType<LanguageDialog>();
			Assert.Equal(2, dialog.gridLangs.transform.childCount);
			Assert.True(GameRun.tap(dialog.gridLangs.transform.GetChild(0).gameObject));

			// The dialog object is destroyed. Unity's == operator treats a destroyed object as
			// null, which Assert.Null would not do.
			Assert.True(dialog == null);
			Assert.Equal("English", TORVORO.conf().language);
			Assert.Equal("Lvl", labelObject.GetComponent<UILabel>().text);
			Assert.Equal(0, Engine.exceptionCount);
		} finally {
			restoreEnglish();
		}
	}

	private static Transform pickerButtons()
	{
		TORVOROSmallLanguagePanelActions panel = Object.FindObjectOfType<TORVOROSmallLanguagePanelActions>();
		// Null when the picker is missing or hidden, so the wait above keeps polling.
		return panel != null && panel.gameObject.activeSelf ? panel.gridLangs.transform : null;
	}

	private static void saveTwoLanguages()
	{
		// Reads the bundled table, turns CRLF into LF and splits it into rows. Row 0 is the header
		// of language names.
		string[] lines = ((TextAsset)Resources.Load("Data/Localization - Localization")).text.Replace("\r\n", "\n").Split('\n');
		lines[0] += "\tPolski";
		for (int i = 1; i < lines.Length; i++) {
			// Only the global_lvl row gets a Polski text; every other row leaves that column
			// empty.
			if (lines[i].StartsWith("global_lvl\t")) {
				lines[i] += "\tPoz";
			}
		}
		// Encrypts the edited table with the private static encryptVector, read by reflection from
		// ZalveTixServices. The result is saved as a fast binary under data/.
		byte[] vector = (byte[])typeof(ZalveTixServices).GetField("encryptVector", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		byte[] table = AesEncryptor.EncryptIV(Encoding.UTF8.GetBytes(string.Join("\n", lines)), vector);
		TORVOROFilesUtils.SaveFastBinary("Localization - Localization", table, "data/");
	}

	private static void restoreEnglish()
	{
		// Clears the stored table bytes before loading the localization again, then switches to
		// English.
		TORVOROConst.localizableBytes = null;
		TORVOROLocalization.loadLocalization();
		TORVOROLocalization.Set("English");
	}

	[Fact]
	public void aLabelOfAViewTakesTheFontOfTheLanguagePicked()
	{
		try {
			GameRun.reset();
			saveTwoLanguages();
			TORVOROFilesUtils.Save<GameConfig>(new GameConfig { language = "English" }, "gameConfigSave", string.Empty);
			GameRun.startCity(newData: false);
			GameRun.closeTutorial();
			TORVOROFontMgr fonts = TORVOROFontMgr.mgr();
			SettingsGUI settings = GameRun.openFromCity<SettingsGUI>("btnSettings");
			Assert.True(GameRun.tapTab(settings, 1));
			UILabel message = Object.FindObjectOfType<FeedbackGUI>().tvFeedback;
			// English gives the label fontForNames[0]; after picking Polski it takes defaultFont.
			Assert.Same(fonts.fontForNames[0], message.bitmapFont);

			Assert.True(GameRun.tapTab(settings, 0));
			Assert.True(GameRun.tap(settings.getTab(SettingsTabGuiType.SETTINGS_TAB), "btnLanguages"));
			Assert.True(GameRun.tap(Object.FindObjectOfType<LanguageDialog>().gridLangs.transform.GetChild(1).gameObject));

			Assert.Equal("Polski", TORVORO.conf().language);
			Assert.Same(fonts.defaultFont, message.bitmapFont);
			Assert.Equal(0, Engine.exceptionCount);
		} finally {
			restoreEnglish();
		}
	}
}
