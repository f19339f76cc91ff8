/*
 * Controller for the start scene whose only work is in start: it hides the loading screen, flags
 * that the city should open ads, and loads scene 1. Awake gives the controller a fresh GUID,
 * registers it as the static instance returned by get(), and runs the setup hooks, which are empty
 * here.
 */
using System;
public class StartSceneController : ZalveTixSceneController
{
	private static StartSceneController instance = null;

	public StartSceneController()
	{
	}

	protected override void onAwake()
	{
	}

	public override void enableAllUIForCreate()
	{
	}

	public override void hideAllUI()
	{
	}

	protected override void start()
	{
		GC.get().stopLoadingScreen();
		GC.get().needToOpenInCity = ToOpenInCityIds.OPEN_ADS;
		GC.get().onLoadScene(1, true);
	}

	protected override void pause()
	{
	}

	protected override void restart()
	{
	}

	protected override void resume()
	{
	}

	protected override void end()
	{
	}

	private void Awake()
	{
		this.CtrlID = Guid.NewGuid().ToString();
		// The most recent Awake replaces any earlier instance. get() returns null before the first
		// Awake.
		StartSceneController.instance = this;
		TORVOROBaseAbstract.d("====== Creating " + base.GetType().Name + " instance =====");
		this.enableAllUIForCreate();
		this.hideAllUI();
		this.onAwake();
	}

	public static StartSceneController get()
	{
		return StartSceneController.instance;
	}
}
