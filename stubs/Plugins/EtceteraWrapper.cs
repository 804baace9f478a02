// Stand-in for the Etcetera plugin's native dialogs (activity view, alerts, prompts, review, web view,
// mail): records each call in Calls and logs it; shows nothing. Its events fire only when the host or
// a test answers.
using System.Collections.Generic;
using UnityEngine;

public class EtceteraWrapper
{
    /// <summary>The calls made, e.g. "showActivityView Loading"; tests read and clear it.</summary>
    public static readonly List<string> Calls = new List<string>();

    /// <summary>The text of the activity view on screen, or null when none is.</summary>
    public static string ActivityView;

    public static void showActivityView(string label, bool deterministic = false)
    {
        ActivityView = label;
        Record("showActivityView " + label);
    }

    public static void hideActivityView()
    {
        ActivityView = null;
        Record("hideActivityView");
    }

    private static void Record(string call)
    {
        Calls.Add(call);
        Debug.Log("EtceteraWrapper." + call);
    }
}
