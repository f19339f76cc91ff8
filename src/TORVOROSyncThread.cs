using UnityEngine;
using System;

/// <summary>
/// A delegate run on the main thread once its delay has passed. TORVORO keeps the timers and calls
/// updateTimer once a frame; the delay counts unscaled time, so it also runs while the game is paused.
/// </summary>
public class TORVOROSyncThread
{
	public long ID;

	protected float delayInMs;
	protected float passedMs = 0;
	protected bool isDead = false;

	private RunOnThreadFinish runDelegate;

	public TORVOROSyncThread(int delayInMs, RunOnThreadFinish runDelegate)
	{
		this.delayInMs = delayInMs;
		this.runDelegate = runDelegate;
	}

	/// <summary>
	/// Returns true once the timer is finished and can be removed.
	/// </summary>
	public virtual bool updateTimer()
	{
		if (isDead) {
			return true;
		}

		passedMs += Time.unscaledDeltaTime * 1000f;
		if (passedMs < delayInMs) {
			return false;
		}

		isDead = true;
		run(runDelegate);
		return true;
	}

	/// <summary>
	/// The delegate will not run; the timer leaves TORVORO's list.
	/// </summary>
	public void destroy()
	{
		isDead = true;

		if (TORVORO.instance() != null) {
			TORVORO.instance().removeTimer(this);
		}
	}

	protected static void run(RunOnThreadFinish toRun)
	{
		if (toRun == null) {
			return;
		}

		try {
			toRun();
		} catch (Exception ex) {
			TORVOROBaseAbstract.exc(ex, "Error in timer delegate");
		}
	}

	protected static void addToTimers(TORVOROSyncThread timer)
	{
		if (TORVORO.instance() == null) {
			TORVOROBaseAbstract.e("No TORVORO instance - timer will not run");
			timer.isDead = true;
			return;
		}

		TORVORO.instance().addTimer(timer);
	}

	public static TORVOROSyncThread onPostStart(int delayInMs, RunOnThreadFinish runDelegate)
	{
		TORVOROSyncThread timer = new TORVOROSyncThread(delayInMs, runDelegate);
		addToTimers(timer);
		return timer;
	}
}
