/*
 * Panel variant of the throttled refresh: customUpdate runs updateNumberPerSecond times a second
 * on unscaled time, so it keeps running while the game is paused.
 */
using UnityEngine;

public abstract class TORVOROCustomTimeRefreshGUIScript : TORVOROGuiPanelInterface
{
	protected float timerWaiting = 0;
	public abstract void customUpdate();

	protected float updateNumberPerSecond = 4f;

	public void forceUpdate()
	{
		customUpdate();
	}

	void Update()
	{
        // base. calls the panel's empty onUpdate non-virtually, so a subclass override of onUpdate
        // is not reached from here.
        base.onUpdate();
		timerWaiting -= Time.unscaledDeltaTime;
		if(timerWaiting <= 0){
			timerWaiting = 1f / updateNumberPerSecond;
			customUpdate();
		}
	}
}
