/*
 * Measures elapsed game time against a duration: setting StartTimerWithValue records Time.time and
 * arms the timer, and each later RunTimer call refreshes the elapsed time until it has passed the
 * duration.
 */
using UnityEngine;

[System.Serializable]
public class CustomTimer
{
    public bool isTimerRunning;
    private float mStartTimer;
    private float mTimerNeeded;
    private float mTimePassed;

    // Starts the timer with the given duration.
    public float StartTimerWithValue
    {
        get { return mTimerNeeded; }
        set
        {
            mStartTimer = Time.time;
            mTimePassed = 0;
            mTimerNeeded = value;
            isTimerRunning = true;
        }
    }

    public float TimerPassed
    {
        get { return mTimePassed; }
        set { mTimePassed = value; }
    }

    public float TimerNeeded
    {
        get { return mTimerNeeded; }
        set { mTimerNeeded = value; }
    }

    // Returns true while the timer is still running.
    public bool RunTimer()
    {
        // The check uses the elapsed value from the previous call, so the call on which time
        // crosses the duration still returns true and only the next returns false.
        if (mTimePassed <= mTimerNeeded)
        {
            mTimePassed = Time.time - mStartTimer;
            return true;
        }
        isTimerRunning = false;
        return false;
    }
}
