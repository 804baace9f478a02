// Stand-in for the Tapjoy plugin wrapper: records each call in Calls and logs it; sends nothing.
using System.Collections.Generic;
using UnityEngine;

public class TapjoyWrapper
{
    /// <summary>The calls made, e.g. "ActionComplete TAPJOY_ACTION_ID"; tests read and clear it.</summary>
    public static readonly List<string> Calls = new List<string>();

    public static void ActionComplete(string actionId)
    {
        Calls.Add("ActionComplete " + actionId);
        Debug.Log("TapjoyWrapper.ActionComplete " + actionId);
    }
}
