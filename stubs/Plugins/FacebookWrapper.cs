// Stand-in for the Facebook plugin: calls are recorded in Calls and logged; no session is ever opened.
using System.Collections.Generic;
using UnityEngine;

public static class FacebookWrapper
{
    public static readonly List<string> Calls = new List<string>();

    public static void Init(string appId)
    {
        Calls.Add("Init " + appId);
        Debug.Log("(Facebook stand-in) Init " + appId);
    }
}
