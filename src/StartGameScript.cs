/*
 * Starts the city game 5 ms after Start, and only if a CitySC instance exists when Start runs.
 */
using UnityEngine;
public class StartGameScript : MonoBehaviour
{
	public StartGameScript()
	{
	}

	private void Start()
	{
		TORVOROBaseAbstract.i("StartGameScript");
		if (CitySC.get() == null)
		{
			return;
		}
		TORVOROThread.onPostStart(this, 5, new RunOnThread(delegate
		{
			CitySC.get().startGame();
		}));
	}
}
