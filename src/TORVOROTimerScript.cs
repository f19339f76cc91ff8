/*
 * Counts down whole seconds to a label and then runs a callback. startTimerFrom shows the start
 * value at once, and each customUpdate while running takes off one second. At zero, finishTimer
 * empties the label and clears the state, and then the saved delegate runs.
 */
using UnityEngine;
using System;

/// <summary>
/// Countdown shown as hh:mm:ss on its label; at the end the label empties and the finish delegate
/// runs once.
/// </summary>
public class TORVOROTimerScript : TORVOROCustomTimeRefreshScript
{
	public UILabel lTimer;

	private bool isTimerWorking = false;
	private long timeToEndInSeconds = 0;
	private TORVORODelegateOnFinishTimer finishDelegate = null;

	public void startTimerFrom(long timeInSeconds, TORVORODelegateOnFinishTimer onFinish)
	{
		updateNumberPerSecond = 1.0f;
		timerWaiting = 1.0f;
		finishDelegate = onFinish;
		timeToEndInSeconds = timeInSeconds;
		isTimerWorking = true;
		showTime();
	}

	public void finishTimer()
	{
		isTimerWorking = false;
		finishDelegate = null;
		getLabel().text = string.Empty;
	}

	public override void customUpdate()
	{
		if (!isTimerWorking)
			return;

		timeToEndInSeconds--;
		if (timeToEndInSeconds <= 0)
		{
			// The delegate is copied before finishTimer clears it and is called afterwards, so a
			// callback that calls startTimerFrom again keeps its new countdown.
			TORVORODelegateOnFinishTimer toCall = finishDelegate;
			finishTimer();
			if (toCall != null)
				toCall();
			return;
		}
		showTime();
	}

	private void showTime()
	{
		// Hours are not wrapped: 3725 shows 01:02:05 and 90000 shows 25:00:00.
		getLabel().text = String.Format("{0:00}:{1:00}:{2:00}", timeToEndInSeconds / 3600, (timeToEndInSeconds / 60) % 60, timeToEndInSeconds % 60);
	}

	private UILabel getLabel()
	{
		if (lTimer == null)
			lTimer = GetComponent<UILabel>();
		return lTimer;
	}
}
