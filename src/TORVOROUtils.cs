using UnityEngine;
using System;
using System.IO;

/// <summary>
/// Clock readings since the Unix epoch, and small helpers.
/// </summary>
public class TORVOROUtils
{
	public static long getTimeInMiliseconds()
	{
		return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
	}

	public static long getTimeInSeconds()
	{
		return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	}

	public static int getTimeInSecondsAsInt()
	{
		return (int)getTimeInSeconds();
	}

	public static long getTimeInMinutes()
	{
		return getTimeInSeconds() / 60;
	}

	public static byte[] readAllBytes(BinaryReader reader)
	{
		using (MemoryStream ms = new MemoryStream()) {
			byte[] buffer = new byte[4096];
			int count;
			while ((count = reader.Read(buffer, 0, buffer.Length)) != 0) {
				ms.Write(buffer, 0, count);
			}
			return ms.ToArray();
		}
	}

	/// <summary>
	/// One HTML line per fact, for the feedback mail.
	/// </summary>
	public static string getDeviceNiceInfoString()
	{
		return "Device: " + SystemInfo.deviceModel + " (" + SystemInfo.deviceName + ")"
			+ "<br>OS: " + SystemInfo.operatingSystem
			+ "<br>Screen: " + Screen.width + "x" + Screen.height;
	}

	/// <summary>
	/// Resets now and again once the grid has laid out its new children.
	/// </summary>
	public static void resetScrollView(MonoBehaviour owner, UIScrollView scrollView)
	{
		if (scrollView == null) {
			return;
		}

		scrollView.ResetPosition();
		TORVOROThread.onPostStart(owner, 50, delegate {
			if (scrollView != null) {
				scrollView.ResetPosition();
			}
		});
	}
}
