// Stand-in for the maker's servers (saves, feedback logs, game data, own ads, the online check's host): an HTTP proxy on a
// local port that answers every request itself from one folder. Uploads to uploadFile.php and uploadLog.php are kept under
// API_SAVES/saves/ and FEEDBACK/logs/ and served back by that path; any other GET serves the file of its path in the
// folder; checkVersion.php answers which game tables the folder holds. Usage: Server <port> <folder>
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

public static class Server
{
	private const string ONLINE_CHECK_HOST = "www.google.com";

	public static void Main(string[] args)
	{
		WebApplication app = start(int.Parse(args[0]), args[1]);
		Console.WriteLine("Serving " + Path.GetFullPath(args[1]) + " as the proxy " + app.Urls.First());
		app.WaitForShutdown();
	}

	// Listens on the port (0: a free one, read back from the app's Urls) and answers from the folder.
	public static WebApplication start(int port, string folder)
	{
		string root = Path.GetFullPath(folder) + Path.DirectorySeparatorChar;
		Directory.CreateDirectory(root);
		WebApplicationBuilder builder = WebApplication.CreateSlimBuilder();
		builder.Logging.ClearProviders();
		builder.WebHost.UseUrls("http://127.0.0.1:" + port);
		WebApplication app = builder.Build();
		app.Run(context => answer(context, root));
		app.Start();
		return app;
	}

	private static async Task answer(HttpContext context, string root)
	{
		HttpRequest request = context.Request;
		Console.WriteLine(request.Method + " " + request.Host + request.Path + request.QueryString);
		if (request.Host.Host == ONLINE_CHECK_HOST) {
			await context.Response.WriteAsync("online");
			return;
		}
		string path = request.Path.Value.TrimStart('/');
		if (request.Method == "POST" && path.EndsWith("checkVersion.php")) {
			string tables = Path.Combine(root, Path.GetDirectoryName(path), "data", request.Query["game"]);
			bool data = File.Exists(Path.Combine(tables, "Digger2 - Diggers.txt")) || File.Exists(Path.Combine(tables, "Digger2 - World0.txt"));
			bool localization = File.Exists(Path.Combine(tables, "Localization - Localization.txt"));
			string status = data && localization ? "data&localization" : data ? "data" : localization ? "localization" : "OK";
			await context.Response.WriteAsync("{\"status\":\"" + status + "\"}");
			return;
		}
		if (request.Method == "POST" && request.HasFormContentType && (path.EndsWith("uploadFile.php") || path.EndsWith("uploadLog.php"))) {
			IFormCollection form = await request.ReadFormAsync();
			IFormFile file = form.Files["file"];
			string dir = (string)form["dirSave"] ?? (string)form["dir"] ?? string.Empty;
			string kept = inside(root, Path.GetDirectoryName(path), path.EndsWith("uploadFile.php") ? "saves" : "logs", dir, Path.GetFileName(file == null ? string.Empty : file.FileName));
			if (file == null || kept == null || Path.GetFileName(kept).Length == 0) {
				context.Response.StatusCode = 400;
				return;
			}
			Directory.CreateDirectory(Path.GetDirectoryName(kept));
			using (FileStream stream = File.Create(kept)) {
				await file.CopyToAsync(stream);
			}
			if (!string.IsNullOrEmpty(form["userDesc"])) {
				await File.WriteAllTextAsync(kept + ".html", form["userDesc"], Encoding.UTF8);
			}
			await context.Response.WriteAsync("OK");
			return;
		}
		string found = inside(root, path);
		if (request.Method != "GET" || found == null || !File.Exists(found)) {
			context.Response.StatusCode = 404;
			return;
		}
		await context.Response.SendFileAsync(found);
	}

	private static string inside(string root, params string[] parts)
	{
		string full = Path.GetFullPath(Path.Combine(root, Path.Combine(parts)));
		return full.StartsWith(root, StringComparison.Ordinal) ? full : null;
	}
}
