/*
 * Same throttle as the real-time script but counted on Time.unscaledDeltaTime, so customUpdate
 * keeps firing when Time.timeScale is 0.
 */
using UnityEngine;

public abstract class TORVOROCustomTimeRefreshScript : TORVOROFunctionsBase {
	
	
	protected float timerWaiting = 0;

	public abstract void customUpdate();

	protected float updateNumberPerSecond = 4f;

	public virtual void onUpdate()
	{		
	}

	void Awake()
	{
		timerWaiting = 0;
	}

	public void forceUpdate()
	{
		customUpdate();
	}

	void Update()
	{
		onUpdate();
		
		timerWaiting -= Time.unscaledDeltaTime;
		if(timerWaiting <= 0){
			// Default 4 per second reloads 0.25 s; timerWaiting starts at 0, so the first frame
			// refreshes at once.
			timerWaiting = 1f / updateNumberPerSecond;
			customUpdate();
		}
	}

}
