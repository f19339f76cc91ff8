// The start: loads scene 0 as the engine does and runs frames until the city has started, or for the frames given.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
	public static int Main(string[] args)
	{
		int frames = args.Length > 0 ? int.Parse(args[0]) : 3000;
		Engine.realTime = true;
		Scenes.register();
		SceneManager.LoadScene(0);
		int n = 0;
		for (; n < frames && !Engine.quitRequested; n++) {
			Engine.runFrame();
			if (args.Length == 0 && Scenes.cityStarted()) {
				break;
			}
		}
		Engine.quit();
		Debug.Log("Frames run: " + n + ", scene " + SceneManager.GetActiveScene().name + ", exceptions: " + Engine.exceptionCount);
		return Engine.exceptionCount == 0 ? 0 : 1;
	}
}
