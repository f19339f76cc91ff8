/*
 * Subclasses get onUpdate every frame and customUpdate updateNumberPerSecond times a second. The
 * count uses scaled Time.deltaTime, so the throttled refresh halts while Time.timeScale is 0.
 */
using UnityEngine;

public abstract class TORVOROCustomRealTimeRefreshScript : TORVOROFunctionsBase {
	
	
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
		
		timerWaiting -= Time.deltaTime;
		if(timerWaiting <= 0){
			// Example: 4 per second reloads 0.25 s; timerWaiting starts at 0, so the first frame
			// refreshes at once.
			timerWaiting = 1f / updateNumberPerSecond;
			customUpdate();
		}
	}
}
