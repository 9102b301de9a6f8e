// Stand-in for the GoogleAnalyticsV3 component (an analytics service: a plain stand-in). It records and logs
// what would be sent, and counts time while its timer runs.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
    public float time;
    public bool isTimerStart;
    public readonly List<string> Sent = new List<string>();

    void Update()
    {
        if (isTimerStart)
        {
            time += Time.deltaTime;
        }
    }

    public void StartSession()
    {
        Record("StartSession");
    }

    public void StopSession()
    {
        Record("StopSession");
    }

    public void Dispose()
    {
        Record("Dispose");
    }

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Record("LogEvent " + eventCategory + " " + eventAction + " " + eventLabel + " " + value);
    }

    public void LogScreen(string title)
    {
        Record("LogScreen " + title);
    }

    void Record(string call)
    {
        Sent.Add(call);
        Debug.Log("[GoogleAnalyticsV3] " + call);
    }
}
