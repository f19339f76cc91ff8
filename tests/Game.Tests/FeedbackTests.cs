using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class FeedbackTests
{
	[Fact]
	public void feedbackWithoutInternetShowsTheWarningAndKeepsTheDraft()
	{
		GameRun.startCity();
		FeedbackGUI feedback = openFeedback();
		Assert.Equal(TORVOROLoc.Get("settingsui_your_feedback"), feedback.tvFeedback.text);

		feedback.tvFeedback.text = "The digger is stuck";
		feedback.tvEmail.text = "player@example.com";
		feedback.onClickedFeedback();

		Assert.True(GameRun.isShown(TORVOROLoc.Get("dialog_no_internet")));
		feedback.onHide();
		feedback.onShow();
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
			feedback.onClickedFeedback();
			Assert.NotNull(loadingPanel());

			Assert.True(GameRun.runUntil(() => GameRun.isShown(TORVOROLoc.Get("dialog_send_feedback_failed")), 30));
		} finally {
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
		SettingsGUI settings = SettingsGUI.create();
		settings.onShow();
		settings.openTab(1);
		return Object.FindObjectOfType<FeedbackGUI>();
	}

	private static TORVOROGuiLoadingPanel loadingPanel()
	{
		return Object.FindObjectsOfType<TORVOROGuiLoadingPanel>().FirstOrDefault(panel => panel.gameObject.activeInHierarchy);
	}
}
