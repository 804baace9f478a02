// Stand-in for the Flurry analytics plugin binding: records each event in Events and logs each call; sends nothing.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlurryLibBinding
{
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
        Debug.Log("FlurryLibBinding." + call);
    }
}
