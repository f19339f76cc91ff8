using UnityEngine;
using System;
using System.IO;
using System.Text.Json;

/// <summary>
/// Files under TORVOROConst.gameSavePath: objects saved as JSON of their public fields, raw bytes,
/// and the log file. A save named "gameSave" in "saves/" is the file "saves/gameSave.save".
/// </summary>
public class TORVOROFilesUtils
{
	public const string LOG_FILE = "logs.log";

	private static readonly object logLock = new object();

	private static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions {
		IncludeFields = true,
		IgnoreReadOnlyProperties = true,
		NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowNamedFloatingPointLiterals
	};

	private static string getPath(string name, string folder)
	{
		return TORVOROConst.gameSavePath + folder + name + ".save";
	}

	public static void createFolder(string path)
	{
		Directory.CreateDirectory(path);
	}

	public static void Save<T>(T toSave, string name, string folder)
	{
		SaveFastBinary(name, toBytes(toSave), folder);
	}

	/// <summary>
	/// The bytes Save writes for toSave, for a caller that writes them later with SaveFastBinary.
	/// </summary>
	public static byte[] toBytes<T>(T toSave)
	{
		return JsonSerializer.SerializeToUtf8Bytes(toSave, jsonOptions);
	}

	/// <summary>
	/// Returns the default of T when the file is missing or cannot be read as a T.
	/// </summary>
	public static T Load<T>(string name, string folder)
	{
		byte[] bytes = LoadFastBinary(name, folder);
		if (bytes == null) {
			return default(T);
		}

		try {
			return JsonSerializer.Deserialize<T>(bytes, jsonOptions);
		} catch (Exception ex) {
			TORVOROBaseAbstract.exc(ex, "Can't read save " + folder + name);
			return default(T);
		}
	}

	public static void SaveFastBinary(string name, byte[] bytes, string folder)
	{
		createFolder(TORVOROConst.gameSavePath + folder);
		File.WriteAllBytes(getPath(name, folder), bytes);
	}

	public static byte[] LoadFastBinary(string name, string folder)
	{
		if (!ExistSave(name, folder)) {
			return null;
		}

		return File.ReadAllBytes(getPath(name, folder));
	}

	public static bool ExistSave(string name, string folder)
	{
		return File.Exists(getPath(name, folder));
	}

	public static void DeleteSave(string name, string folder)
	{
		if (ExistSave(name, folder)) {
			File.Delete(getPath(name, folder));
		}
	}

	#region log

	public static void createNewLogFile()
	{
		lock (logLock) {
			createFolder(TORVOROConst.gameSavePath);
			File.WriteAllText(TORVOROConst.gameSavePath + LOG_FILE, "Log started " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\n");
		}
	}

	/// <summary>
	/// Appends one line; lines logged before the save path is known are not kept. A failing write
	/// is dropped, since the log cannot report on itself.
	/// </summary>
	public static void attachToLog(string text, bool printToConsole)
	{
		if (printToConsole) {
			Debug.Log(text);
		}

		if (TORVOROConst.gameSavePath == null) {
			return;
		}

		lock (logLock) {
			try {
				File.AppendAllText(TORVOROConst.gameSavePath + LOG_FILE, text + "\n");
			} catch (IOException) {
			}
		}
	}

	#endregion
}
