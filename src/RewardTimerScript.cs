/*
 * Counts down whole seconds on a label, refreshing once per second, and when the count runs out
 * asks the parent reward UI to update its rewards. A negative start time clears the label and
 * leaves the timer stopped.
 */
using UnityEngine;
using System;

public class RewardTimerScript : TORVOROCustomTimeRefreshScript {
	private UILabel lTimer;
	private bool isTimerWorking = false;
	private long startTimeInSeconds = 0;
	/// <summary>
	/// Optional; without it the finished countdown only stops.
	/// </summary>
	[HideInInspector] public RewardGUI parentUI;
	
	private void Awake() {
		if (lTimer == null) {
			lTimer = GetComponent<UILabel>();
		}
		updateNumberPerSecond = 1.0f;
	}
	
	public void startTimerFrom(long timeInSeconds) {
		updateNumberPerSecond = 1.0f;
		if (lTimer == null) {
			lTimer = GetComponent<UILabel>();
		}
		if (timeInSeconds < 0) {
			isTimerWorking = false;
			lTimer.text = string.Empty;
			return;
		}
		isTimerWorking = true;
		startTimeInSeconds = timeInSeconds;
		// Draws the first value immediately rather than waiting for the next tick.
		customUpdate();
	}
	
	public override void customUpdate() {
		if (!isTimerWorking) {
			lTimer.text = string.Empty;
			return;
		}
		// Hours, minutes and seconds with two digits each: 3725 seconds reads "01:02:05".
		lTimer.text = (String.Format("{0:00}:{1:00}:{2:00}", startTimeInSeconds / 3600, (startTimeInSeconds / 60) % 60, startTimeInSeconds % 60));
		
		// The value is shown before it is decremented, so "00:00:00" stays visible for one tick
		// before the timer stops.
		startTimeInSeconds--;
		if (startTimeInSeconds < 0) {
			startTimeInSeconds = -1;
			isTimerWorking = false;
			finishTimer();
		}
	}
	
	private void finishTimer() {	
		if (parentUI == null) {
			return;
		}
		parentUI.updateRewards();
	}
}
