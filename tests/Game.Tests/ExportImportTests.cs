/*
 * Tests the settings panel's export and import of save files in four cases: through the server
 * from GameRun.startServer, with no connection, with the connection flag on but no server, and
 * through a local server that answers every request with a 404 page. A transfer runs over many
 * frames. Its button hides while it runs and shows again when it ends, so the tests wait for the
 * button before reading the console. Tests that turn the connection on clear
 * TORVOROConst.isInternetConnection in a finally block, so a failed assertion cannot leave later
 * tests online.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using UnityEngine;
using Xunit;

public class ExportImportTests : IDisposable
{
	/// <summary>
	/// Set only by a test that starts the server, so Dispose stops only a server this class
	/// started.
	/// </summary>
	private string server;

	public void Dispose()
	{
		if (server != null) {
			GameRun.stopServer();
		}
	}

	[Fact]
	public void aSaveExportedFromOneDataFolderIsImportedIntoANewOne()
	{
		server = GameRun.startServer();
		GameRun.startCity();
		// Adds 900 coins to the fresh balance, giving exactly 900. The import later must bring
		// back that value.
		GUtils.changeValueFor(GameIds.Ico_Coins, 900);
		GC.get().saveConfig();
		PlayerController.get().newGame((World)0, 1, MapWorldType.single_normal, 0);
		GC.get().saveGame();
		// Waits up to 30 frames for the game save to reach disk before the export reads it.
		Assert.True(GameRun.runUntil(() => File.Exists(TORVOROConst.gameSavePath + "saves/gameSave.save"), 30));
		TORVOROExportImportScript export = openExportImport();
		Assert.True(GameRun.tap(export, "btnExport"));
		Assert.False(export.btnExport.activeSelf);
		Assert.True(GameRun.runUntil(() => export.btnExport.activeSelf, 300));
		Engine.runFrame();
		Assert.EndsWith("Succeed exported saves", export.tvConsole.text);
		// The server keeps the upload under API_SAVES/saves, in a folder named digger_machine_2_
		// followed by the device's unique id.
		Assert.True(File.Exists(Path.Combine(server, "API_SAVES", "saves", "digger_machine_2_" + SystemInfo.deviceUniqueIdentifier, "saves", "gameSave.save")));

		// A second startCity gives new data: the 900 coins and the world are gone until the import
		// restores them.
		GameRun.startCity();
		Assert.NotEqual(900, GC.game().money);
		Assert.Null(PlayerController.world());
		export = openExportImport();
		Assert.True(GameRun.tap(export, "btnImport"));
		Assert.True(GameRun.runUntil(() => export.btnImport.activeSelf, 300));
		Engine.runFrame();

		Assert.EndsWith("Succeed imported saves", export.tvConsole.text);
		Assert.Equal(900, GC.game().money);
		Assert.Equal(1, PlayerController.world().worldPart);
		Assert.True(GameRun.tap(export, "btnClose"));
		Assert.True(SettingsGUI.create().gameObject.activeSelf);
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void exportWithoutAConnectionSaysSoAndCloseReturnsToSettings()
	{
		GameRun.startCity();
		TORVOROExportImportScript export = openExportImport();
		SettingsGUI settings = SettingsGUI.create();
		Engine.runFrame();

		Assert.False(settings.gameObject.activeSelf);
		Assert.Equal(SystemInfo.deviceUniqueIdentifier, export.tvKey.text);
		Assert.Equal("Choose action.", export.tvConsole.text);

		Assert.True(GameRun.tap(export, "btnExport"));
		Engine.runFrame();
		// Without a connection, the export stops at once, appends its message on a new line and
		// keeps its button shown.
		Assert.Equal("Choose action.\nNo internet connection", export.tvConsole.text);
		Assert.True(export.btnExport.activeSelf);

		Assert.True(GameRun.tap(export, "btnClose"));
		Assert.False(export.gameObject.activeSelf);
		Assert.True(settings.gameObject.activeSelf);
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void failedTransfersReportTheErrorAndLeaveTheSavesAlone()
	{
		GameRun.startCity();
		TORVOROExportImportScript export = openExportImport();
		GUtils.changeValueFor(GameIds.Ico_Coins, 900);
		// The connection flag is on but this test starts no server, so every transfer fails.
		GameRun.goOnline();
		try {
			Assert.True(GameRun.tap(export, "btnExport"));
			Assert.False(export.btnExport.activeSelf);
			Assert.True(GameRun.runUntil(() => export.btnExport.activeSelf, 30));
			// The export begins with gameConfigSave.save, and its failure message ends the console
			// text.
			Assert.Contains("Exporting saves... gameConfigSave.save", export.tvConsole.text);
			Assert.EndsWith("Error while exporting save. Please try again and check your internet connection.", export.tvConsole.text);

			Assert.True(GameRun.tap(export, "btnImport"));
			Assert.True(GameRun.runUntil(() => export.btnImport.activeSelf, 30));
			Engine.runFrame();
		} finally {
			TORVOROConst.isInternetConnection = false;
		}
		Assert.Contains("File gameConfigSave.save doesn't exist", export.tvConsole.text);
		Assert.EndsWith("Error while importing save. Please try again and check your internet connection.", export.tvConsole.text);
		// The failed import leaves the 900 coins that were added before it.
		Assert.Equal(900, GC.game().money);
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void anImportAnsweredWithAnErrorPageReportsTheErrorAndLeavesTheSavesAlone()
	{
		GameRun.startCity();
		TORVOROExportImportScript export = openExportImport();
		GUtils.changeValueFor(GameIds.Ico_Coins, 900);
		GC.get().saveConfig();
		byte[] config = File.ReadAllBytes(TORVOROConst.gameSavePath + "gameConfigSave.save");
		// A server that answers every request with an error page, as a web server does for a file it lacks.
		IWebProxy closed = HttpClient.DefaultProxy;
		WebApplicationBuilder builder = WebApplication.CreateSlimBuilder();
		builder.Logging.ClearProviders();
		// Port 0 lets the system pick a free port; Urls.First then gives the address actually
		// bound.
		builder.WebHost.UseUrls("http://127.0.0.1:0");
		WebApplication errorPages = builder.Build();
		errorPages.Run(context => {
			context.Response.StatusCode = 404;
			return context.Response.WriteAsync("<html><body><h1>404 Not Found</h1></body></html>");
		});
		errorPages.Start();
		GameRun.useProxy(errorPages.Urls.First());
		GameRun.goOnline();
		try {
			Assert.True(GameRun.tap(export, "btnImport"));
			Assert.True(GameRun.runUntil(() => export.btnImport.activeSelf, 30));
			Engine.runFrame();
		} finally {
			TORVOROConst.isInternetConnection = false;
			errorPages.StopAsync().Wait();
			errorPages.DisposeAsync().AsTask().Wait();
			HttpClient.DefaultProxy = closed;
			WebRequest.DefaultWebProxy = closed;
		}
		Assert.Contains("File gameConfigSave.save doesn't exist", export.tvConsole.text);
		Assert.EndsWith("Error while importing save. Please try again and check your internet connection.", export.tvConsole.text);
		// The config file on disk keeps its exact bytes; the 404 page is not written over it.
		Assert.Equal(config, File.ReadAllBytes(TORVOROConst.gameSavePath + "gameConfigSave.save"));
		Assert.Equal(900, GC.game().money);
		Assert.Equal(0, Engine.exceptionCount);
	}

	private static TORVOROExportImportScript openExportImport()
	{
		// Closes the city tutorial, opens settings, taps the export/import button and returns the
		// panel found in the scene.
		GameRun.closeTutorial();
		Assert.True(GameRun.tap(GameRun.openFromCity<SettingsGUI>("btnSettings"), "btnExportImport"));
		return UnityEngine.Object.FindObjectOfType<TORVOROExportImportScript>();
	}
}
