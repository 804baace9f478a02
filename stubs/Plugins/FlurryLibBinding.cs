// Stand-in for the Flurry analytics plugin binding: records each call in Calls and each event in Events, and logs it; sends nothing.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlurryLibBinding
{
    /// <summary>The calls made, e.g. "Init" or "LogEventWithParameters LEVEL_1_10"; tests read and clear it.</summary>
    public static readonly List<string> Calls = new List<string>();

    /// <summary>The events logged, by name with their parameters.</summary>
    public static readonly List<KeyValuePair<string, Hashtable>> Events = new List<KeyValuePair<string, Hashtable>>();

    public static void Init()
    {
        Record("Init");
    }

    public static void LogEvent(string eventName)
    {
        Events.Add(new KeyValuePair<string, Hashtable>(eventName, null));
        Record("LogEvent " + eventName);
    }

    public static void LogEventWithParameters(string eventName, Hashtable parameters)
    {
        Events.Add(new KeyValuePair<string, Hashtable>(eventName, parameters));
        Record("LogEventWithParameters " + eventName);
    }

    static void Record(string call)
    {
        Calls.Add(call);
        Debug.Log("FlurryLibBinding." + call);
    }
}
