using UnityEngine;
using Xunit;

public class ExportImportTests
{
	[Fact]
	public void theSettingsOpenExportWhichNeedsAConnection()
	{
		GameRun.startCity();
		SettingsGUI settings = SettingsGUI.create();
		settings.onShow();
		Object.FindObjectOfType<SettingsMainGUI>().onClickedExportImportSaves();
		TORVOROExportImportScript export = Object.FindObjectOfType<TORVOROExportImportScript>();
		Engine.runFrame();

		Assert.False(settings.gameObject.activeSelf);
		Assert.True(export.gameObject.activeSelf);
		Assert.Equal(SystemInfo.deviceUniqueIdentifier, export.tvKey.text);
		Assert.Equal("Choose action.", export.tvConsole.text);

		export.onClickedStartExporting();
		Engine.runFrame();
		Assert.Equal("Choose action.\nNo internet connection", export.tvConsole.text);
		Assert.True(export.btnExport.activeSelf);

		export.onClickClose();
		Assert.False(export.gameObject.activeSelf);
		Assert.True(settings.gameObject.activeSelf);
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void failedTransfersReportTheErrorAndLeaveTheSavesAlone()
	{
		GameRun.startCity();
		TORVOROExportImportScript export = TORVOROExportImportScript.create();
		export.onShow();
		GUtils.changeValueFor(GameIds.Ico_Coins, 900);
		GameRun.goOnline();
		try {
			export.onClickedStartExporting();
			Assert.False(export.btnExport.activeSelf);
			Assert.True(GameRun.runUntil(() => export.btnExport.activeSelf, 30));
			Assert.Contains("Exporting saves... gameConfigSave.save", export.tvConsole.text);
			Assert.EndsWith("Error while exporting save. Please try again and check your internet connection.", export.tvConsole.text);

			export.onClickedStartImporting();
			Assert.True(GameRun.runUntil(() => export.btnImport.activeSelf, 30));
			Engine.runFrame();
		} finally {
			TORVOROConst.isInternetConnection = false;
		}
		Assert.Contains("File gameConfigSave.save doesn't exist", export.tvConsole.text);
		Assert.EndsWith("Error while importing save. Please try again and check your internet connection.", export.tvConsole.text);
		Assert.Equal(900, GC.game().money);
		Assert.Equal(0, Engine.exceptionCount);
	}
}
