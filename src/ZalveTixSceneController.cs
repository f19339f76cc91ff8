using UnityEngine;

/// <summary>
/// Base of the scene controllers. Each controller's Awake sets CtrlID and calls onAwake; the scene
/// then starts it through startGame, and pauseGame/resumeGame move it between the states of
/// mainGameState, calling the matching hook. Leaving the scene ends it.
/// </summary>
public abstract class ZalveTixSceneController : MonoBehaviour
{
	public static ZalveTixStatus mainGameState = ZalveTixStatus.GameNone;

	public string CtrlID;

	protected abstract void onAwake();
	public abstract void hideAllUI();

	public virtual void enableAllUIForCreate()
	{
	}

	protected virtual void start()
	{
	}

	protected virtual void pause()
	{
	}

	protected virtual void resume()
	{
	}

	protected virtual void restart()
	{
	}

	protected virtual void end()
	{
	}

	public void startGame()
	{
		mainGameState = ZalveTixStatus.GameRun;
		start();
	}

	public void pauseGame()
	{
		mainGameState = ZalveTixStatus.GamePause;
		Time.timeScale = 0;
		pause();
	}

	public void resumeGame()
	{
		mainGameState = ZalveTixStatus.GameRun;
		Time.timeScale = 1;
		resume();
	}

	private void OnDestroy()
	{
		mainGameState = ZalveTixStatus.GameEnd;
		end();
	}
}
