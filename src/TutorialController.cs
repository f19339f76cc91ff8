using UnityEngine;

/// <summary>
/// The first-run tutorials of the city and of the game. Each shows once, until its key is reset to
/// -1; while one is open the camera and the digger stay still.
/// </summary>
public class TutorialController
{
	private static TutorialController instance = null;

	public bool allowMoveCamera = true;

	public static TutorialController get()
	{
		if (instance == null)
		{
			instance = new TutorialController();
		}
		return instance;
	}

	/// <summary>
	/// Returns true when the tutorial is shown; the city panel opens when it is closed.
	/// </summary>
	public bool showCityTutorial()
	{
		return showTutorial("cityTutorial", delegate
		{
			CitySC.get().openCity();
		});
	}

	public void showGameTutorial()
	{
		showTutorial("gameTutorial", delegate
		{
		});
	}

	private bool showTutorial(string key, RunOnThreadFinish onClose)
	{
		if (PlayerPrefs.GetInt(key, -1) != -1)
		{
			return false;
		}
		allowMoveCamera = false;
		DialogUtils.showOKDialog(TORVOROLoc.Get("tutorial_" + key), TORVOROLoc.Get("global_tutorial"), delegate
		{
			PlayerPrefs.SetInt(key, 1);
			PlayerPrefs.Save();
			allowMoveCamera = true;
			onClose();
		});
		return true;
	}
}
