using System;
using UnityEngine;

/// <summary>
/// A countdown on game time: every interval seconds it passes the time left as text, and when the
/// time runs out it calls onEnd.
/// </summary>
public class TimeControler : MonoBehaviour
{
    private float mRest;
    private float mInterval;
    private float mElapsed;
    private bool mShowHours;
    private bool mRunning;
    private Action<string> mOnTick;
    private Action mOnEnd;

    /// <summary>
    /// Starts over; showHours writes the text as h:mm:ss, else as m:ss.
    /// </summary>
    public void Init(int seconds, Action<string> onTick, Action onEnd, bool showHours, float interval)
    {
        mRest = seconds;
        mOnTick = onTick;
        mOnEnd = onEnd;
        mShowHours = showHours;
        mInterval = interval;
        mElapsed = 0;
        mRunning = seconds > 0;
    }

    private void Update()
    {
        if (!mRunning)
        {
            return;
        }
        mElapsed += Time.deltaTime;
        while (mRunning && mElapsed >= mInterval)
        {
            mElapsed -= mInterval;
            mRest -= mInterval;
            if (mOnTick != null)
            {
                mOnTick(Format());
            }
            if (mRest <= 0)
            {
                mRunning = false;
                if (mOnEnd != null)
                {
                    mOnEnd();
                }
            }
        }
    }

    private string Format()
    {
        TimeSpan rest = TimeSpan.FromSeconds(Math.Max(0, Math.Ceiling(mRest)));
        if (mShowHours)
        {
            return string.Format("{0}:{1:D2}:{2:D2}", (int)rest.TotalHours, rest.Minutes, rest.Seconds);
        }
        return string.Format("{0}:{1:D2}", (int)rest.TotalMinutes, rest.Seconds);
    }
}
