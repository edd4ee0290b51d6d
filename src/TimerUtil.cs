using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Calls a callback once after some seconds of game time, counted on its own object's Update.
/// </summary>
public class TimerUtil : MonoBehaviour
{
    public delegate void Callback();

    private class Timer
    {
        public float time;
        public Callback callback;
    }

    private static TimerUtil _Instance;
    private List<Timer> timers = new List<Timer>();

    public static void SetTimeOut(float seconds, Callback callback)
    {
        if (_Instance == null)
        {
            GameObject go = new GameObject("TimerUtil");
            DontDestroyOnLoad(go);
            _Instance = go.AddComponent<TimerUtil>();
        }
        _Instance.timers.Add(new Timer { time = seconds, callback = callback });
    }

    private void Update()
    {
        // A copy, so a callback may set a new timer.
        foreach (Timer timer in timers.ToArray())
        {
            timer.time -= Time.deltaTime;
            if (timer.time <= 0)
            {
                timers.Remove(timer);
                timer.callback();
            }
        }
    }
}
