/*
 * Sends feedback from the second tab of the city settings in three cases: to the local server,
 * which keeps it; with no connection; and with the connection flag on but no server. Each case
 * checks the dialog shown and the text left in the feedback field. When an upload runs, the test
 * also checks that the loading panel closes afterwards. The failing case also reads the game's own
 * log file.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class FeedbackTests : IDisposable
{
	private string server;

	public void Dispose()
	{
		if (server != null) {
			GameRun.stopServer();
		}
	}

	[Fact]
	public void feedbackSentFromSettingsIsKeptByTheServerAndTheGameShowsItsSuccess()
	{
		server = GameRun.startServer();
		GameRun.startCity();
		// After the startup checks finish, the log records the connection as up.
		GameRun.waitForChecks();
		Assert.Contains("Internet status - True", File.ReadAllText(TORVOROConst.gameSavePath + TORVOROFilesUtils.LOG_FILE));
		FeedbackGUI feedback = openFeedback();
		feedback.tvFeedback.text = "The digger is stuck";
		feedback.tvEmail.text = "player@example.com";

		Assert.True(GameRun.tap(feedback, "btnSend"));

		Assert.True(GameRun.runUntil(() => GameRun.isShown(TORVOROLoc.Get("dialog_send_feedback_success")), 300));
		// The server keeps the uploaded log in a folder named digger_machine_2_ plus the device
		// id. Beside it is an .html file that carries the feedback text and the email.
		string kept = Path.Combine(server, "FEEDBACK", "logs", "digger_machine_2_" + SystemInfo.deviceUniqueIdentifier, TORVOROFilesUtils.LOG_FILE);
		Assert.Contains("D: UPLOADING: logs.log log", File.ReadAllText(kept));
		Assert.Contains("<b>FEEDBACK:</b> The digger is stuck", File.ReadAllText(kept + ".html"));
		Assert.Contains("player@example.com", File.ReadAllText(kept + ".html"));
		// After a successful send, the field returns to its placeholder text.
		Assert.Equal(TORVOROLoc.Get("settingsui_your_feedback"), feedback.tvFeedback.text);
		Assert.Null(loadingPanel());
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void feedbackWithoutInternetShowsTheWarningAndKeepsTheDraft()
	{
		GameRun.startCity();
		FeedbackGUI feedback = openFeedback();
		Assert.Equal(TORVOROLoc.Get("settingsui_your_feedback"), feedback.tvFeedback.text);

		feedback.tvFeedback.text = "The digger is stuck";
		feedback.tvEmail.text = "player@example.com";
		Assert.True(GameRun.tap(feedback, "btnSend"));

		Assert.True(GameRun.isShown(TORVOROLoc.Get("dialog_no_internet")));
		// Switching to tab 0 and back to tab 1 must keep the typed draft.
		Assert.True(GameRun.tapTab(SettingsGUI.create(), 0));
		Assert.True(GameRun.tapTab(SettingsGUI.create(), 1));
		Assert.Equal("The digger is stuck", feedback.tvFeedback.text);
		Assert.Equal("player@example.com", feedback.tvEmail.text);
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void aFailedUploadOfTheLogEndsInTheFailureDialog()
	{
		GameRun.startCity();
		FeedbackGUI feedback = openFeedback();
		feedback.tvFeedback.text = "The digger is stuck";
		GameRun.goOnline();
		try {
			Assert.True(GameRun.tap(feedback, "btnSend"));
			// The loading panel shows while the upload runs.
			Assert.NotNull(loadingPanel());

			Assert.True(GameRun.runUntil(() => GameRun.isShown(TORVOROLoc.Get("dialog_send_feedback_failed")), 30));
		} finally {
			// Cleared even when an assertion fails, so later tests run offline.
			TORVOROConst.isInternetConnection = false;
		}
		Assert.Null(loadingPanel());
		Assert.Equal("The digger is stuck", feedback.tvFeedback.text);
		string log = File.ReadAllText(TORVOROConst.gameSavePath + TORVOROFilesUtils.LOG_FILE);
		Assert.Contains("D: UPLOADING: logs.log log", log);
		Assert.Contains("E: Send feedback failed", log);
		Assert.Equal(0, Engine.exceptionCount);
	}

	private static FeedbackGUI openFeedback()
	{
		GameRun.closeTutorial();
		Assert.True(GameRun.tapTab(GameRun.openFromCity<SettingsGUI>("btnSettings"), 1));
		return UnityEngine.Object.FindObjectOfType<FeedbackGUI>();
	}

	private static TORVOROGuiLoadingPanel loadingPanel()
	{
		// Returns the first loading panel that is active in the hierarchy, or null when none is.
		return UnityEngine.Object.FindObjectsOfType<TORVOROGuiLoadingPanel>().FirstOrDefault(panel => panel.gameObject.activeInHierarchy);
	}
}
