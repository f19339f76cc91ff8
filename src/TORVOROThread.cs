using UnityEngine;
using System;
using System.Collections;
using System.Threading;

/// <summary>
/// Work on a background thread whose delegates come back on the main thread, a step a frame, as a
/// coroutine of their owner: they run for as long as the owner lives, across scenes when it does.
/// The delegates of an owner that is gone or inactive by then are dropped.
/// </summary>
public class TORVOROThread : TORVOROSyncThread
{
	private MonoBehaviour owner;
	private bool hasOwner;
	private RunOnThreadFinish updateDelegate;
	private volatile bool isWorking = false;

	private TORVOROThread(MonoBehaviour owner, int delayInMs, RunOnThreadFinish finishDelegate, RunOnThreadFinish updateDelegate) : base(delayInMs, finishDelegate)
	{
		this.owner = owner;
		this.hasOwner = !ReferenceEquals(owner, null);
		this.updateDelegate = updateDelegate;
	}

	private bool isOwnerAlive()
	{
		return !hasOwner || (owner != null && owner.gameObject.activeInHierarchy);
	}

	public override bool updateTimer()
	{
		if (isDead) {
			return true;
		}

		if (!isOwnerAlive()) {
			isDead = true;
			return true;
		}

		if (isWorking) {
			run(updateDelegate);
			return false;
		}

		return base.updateTimer();
	}

	private void start()
	{
		if (hasOwner && isOwnerAlive()) {
			owner.StartCoroutine(steps());
		} else {
			addToTimers(this);
		}
	}

	private IEnumerator steps()
	{
		do {
			yield return null;
		} while (!updateTimer());
	}

	/// <summary>
	/// Runs work on a background thread; while it runs, update is called once a frame on the main
	/// thread, and when it ends (or throws), finish. A null work goes straight to finish.
	/// </summary>
	public static void onStart(MonoBehaviour owner, RunOnThread work, RunOnThreadFinish finish, RunOnThreadFinish update = null)
	{
		TORVOROThread thread = new TORVOROThread(owner, 0, finish, update);

		if (work != null) {
			thread.isWorking = true;

			Thread background = new Thread(() => {
				try {
					work();
				} catch (Exception ex) {
					TORVOROBaseAbstract.exc(ex, "Error in background work");
				}
				thread.isWorking = false;
			});
			background.IsBackground = true;
			background.Start();
		}

		thread.start();
	}

	/// <summary>
	/// Runs toRun on the main thread after delayInMs milliseconds.
	/// </summary>
	public static void onPostStart(MonoBehaviour owner, int delayInMs, RunOnThread toRun)
	{
		if (toRun == null) {
			return;
		}

		new TORVOROThread(owner, delayInMs, new RunOnThreadFinish(toRun), null).start();
	}

	public static void wait(int ms)
	{
		Thread.Sleep(ms);
	}

	public static void sleep(int ms)
	{
		Thread.Sleep(ms);
	}
}
