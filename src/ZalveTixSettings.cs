using UnityEngine;

/// <summary>
/// Base of a game's settings component; its hook runs when the component wakes.
/// </summary>
public abstract class ZalveTixSettings : MonoBehaviour
{
	private void Awake()
	{
		onAwake();
	}

	protected abstract void onAwake();
}
