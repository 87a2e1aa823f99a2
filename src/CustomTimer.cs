using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// A countdown to a moment in real time that survives restarts: the ready time is saved under
/// its own PlayerPrefs key as DateTime ticks. With nothing saved the timer is ready. onReady runs
/// once when the countdown runs out while the game is running. Each of timeTexts shows the time
/// left.
/// </summary>
public class CustomTimer : MonoBehaviour
{
    public string key = "timer";
    public UnityEvent onReady = new UnityEvent();
    public Text[] timeTexts = new Text[0];

    DateTime readyTime = DateTime.MinValue;
    bool seenNotReady = false;

    public void Init()
    {
        readyTime = new DateTime(long.Parse(PlayerPrefs.GetString(key, "0")));
        seenNotReady = false;
    }

    public void Reset(int seconds)
    {
        readyTime = DateTime.Now.AddSeconds(seconds);
        PlayerPrefs.SetString(key, readyTime.Ticks.ToString());
        // A reset is not the countdown running out: onReady waits until Update has seen the new
        // countdown running.
        seenNotReady = false;
    }

    public bool Ready()
    {
        return DateTime.Now >= readyTime;
    }

    void Update()
    {
        if (!Ready())
        {
            seenNotReady = true;
            foreach (Text timeText in timeTexts)
            {
                timeText.text = FormatTimeLeft(readyTime - DateTime.Now);
            }
            return;
        }

        if (seenNotReady)
        {
            seenNotReady = false;
            onReady.Invoke();
        }
    }

    static string FormatTimeLeft(TimeSpan left)
    {
        // Rounded up, so the text never reads 0:00 while the timer is still running.
        int seconds = (int)Math.Ceiling(left.TotalSeconds);
        if (seconds < 0)
        {
            seconds = 0;
        }
        return (seconds / 60) + ":" + (seconds % 60).ToString("00");
    }
}
