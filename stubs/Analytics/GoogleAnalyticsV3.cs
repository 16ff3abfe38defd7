// Google Analytics service stand-in: each screen and event is kept in Logged and printed.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV3
{
    public static GoogleAnalyticsV3 instance = new GoogleAnalyticsV3();
    public List<string> Logged = new List<string>();

    public void LogScreen(string title)
    {
        Log("Screen: " + title);
    }

    public void LogEvent(string category, string action, string label, long value)
    {
        Log("Event: " + category + ", " + action + ", " + label + ", " + value);
    }

    void Log(string entry)
    {
        Logged.Add(entry);
        Debug.Log("Analytics " + entry);
    }
}
