/*
 * Countdown timer plus empty button-notification handlers for subclasses. The timer advances only
 * when a subclass calls updateTimer.
 */
using UnityEngine;

public class TORVOROFunctionsBase : MonoBehaviour, IButtonToParentNotifier
{
    private float timerTimeToEnd = 0;

    protected void startTimer(float ms)
    {
        // Takes milliseconds: startTimer(1500) leaves 1.5 s, and zero or a negative value leaves
        // the timer idle.
        timerTimeToEnd = ms/1000f;
    }

    protected void stopTimer()
    {
        timerTimeToEnd = -1f;
    }

    protected virtual void onTimerEnd()
    {
    }

    protected virtual void onTimerUpdate(float toEnd)
    { 
    }

    protected void updateTimer()
    {
        if (timerTimeToEnd <= 0)
            return;

        timerTimeToEnd -= Time.unscaledDeltaTime;
        onTimerUpdate(timerTimeToEnd);
        // The last tick can pass a negative remainder to onTimerUpdate before it is clamped to 0
        // and onTimerEnd fires once.
        if(timerTimeToEnd <= 0)
        {
            timerTimeToEnd = 0;
            onTimerEnd();
        }
    }


    public virtual void onNotifyFromButton(int btnID, int actionID){}
    public virtual void onNotifyFromButton(int btnID, int actionID, GameObject sender){}
}
