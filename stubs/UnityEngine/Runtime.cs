// Stand-in for the Unity engine's runtime services: Time (a fixed step a frame), Debug to standard output (each logged exception
// counted in Engine.exceptionCount), PlayerPrefs kept in a file and written on Save and at quit, Application, SystemInfo, Screen,
// Input (the touches a run gives, as a device reports them) and the yield instructions.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public const float STEP = 1f / 30f;
		public static float timeScale = 1f;
		public static float time;
		public static int frameCount;

		/// <summary>
		/// A fixed step of one thirtieth of a second times timeScale, unlike Unity, where deltaTime
		/// follows the real time each frame took.
		/// </summary>
		public static float deltaTime { get { return STEP * timeScale; } }
		public static float unscaledDeltaTime { get { return STEP; } }
		public static float fixedUnscaledDeltaTime { get { return STEP; } }

		internal static void step()
		{
			frameCount++;
			time += deltaTime;
		}

		internal static void reset()
		{
			timeScale = 1f;
			time = 0f;
			frameCount = 0;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogException(Exception exception)
		{
			System.Threading.Interlocked.Increment(ref Engine.exceptionCount);
			Console.WriteLine("Exception: " + exception);
		}
	}

	public static class PlayerPrefs
	{
		private static Dictionary<string, string> values;

		private static string file { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		private static Dictionary<string, string> all()
		{
			if (values == null) {
				values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
			}
			return values;
		}

		internal static void forget() { values = null; }

		public static void SetInt(string key, int value) { all()[key] = value.ToString(); }
		public static void SetFloat(string key, float value) { all()[key] = value.ToString(System.Globalization.CultureInfo.InvariantCulture); }
		public static void SetString(string key, string value) { all()[key] = value; }
		public static int GetInt(string key, int defaultValue = 0) { string v; return all().TryGetValue(key, out v) && int.TryParse(v, out int i) ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { string v; return all().TryGetValue(key, out v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float f) ? f : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { string v; return all().TryGetValue(key, out v) ? v : defaultValue; }
		public static void DeleteKey(string key) { all().Remove(key); }
		public static void DeleteAll() { all().Clear(); Save(); }

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(file, JsonSerializer.Serialize(all()));
		}
	}

	public enum RuntimePlatform { Android, IPhonePlayer, WindowsEditor, OSXEditor, LinuxPlayer, WindowsPlayer, OSXPlayer }
	public enum DeviceType { Unknown, Handheld, Console, Desktop }

	public static class Application
	{
		private static string dataPath;

		public static string persistentDataPath {
			get {
				if (dataPath == null) {
					string env = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
					dataPath = string.IsNullOrEmpty(env) ? Path.Combine(Path.GetTempPath(), "game-data") : env;
					Directory.CreateDirectory(dataPath);
				}
				return dataPath;
			}
		}

		public static void setDataPath(string path)
		{
			dataPath = path;
			Directory.CreateDirectory(path);
			PlayerPrefs.forget();
		}

		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static string version { get { return "1.0"; } }
		public static string identifier { get { return "com.game.digger"; } }

		/// <summary>
		/// OpenURL only logs the link and Quit only sets Engine.quitRequested in this stub, unlike
		/// Unity, which opens the link and ends the running player.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
		public static void Quit() { Engine.quitRequested = true; }
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
		public static string deviceName { get { return Environment.MachineName; } }
		public static string deviceModel { get { return "PC"; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
		public static DeviceType deviceType { get { return DeviceType.Desktop; } }
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum KeyCode { None, Escape, Space, Return, Backspace, Menu }

	public static class Input
	{
		private static Touch[] touches = new Touch[0];

		public static int touchCount { get { return touches.Length; } }
		/// <summary>
		/// The mouse position is always zero and GetKeyDown always false in this stub, unlike
		/// Unity, which reports the real mouse and keys.
		/// </summary>
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static Touch GetTouch(int index) { return touches[index]; }

		// The fingers on the screen from the next frame on, as a device reports them; none ends them all.
		public static void setTouches(params Touch[] given) { touches = given; }
		public static bool GetKeyDown(KeyCode key) { return false; }
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public abstract class CustomYieldInstruction
	{
		public abstract bool keepWaiting { get; }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone;
		/// <summary>
		/// Progress is only 0 or 1 here, unlike Unity, where a loading operation also reports
		/// values in between.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public readonly Type type;
		public RequireComponent(Type type) { this.type = type; }
	}
}
