// Stand-in for the Android in-app billing plugin binding: calls are recorded in Calls and logged.
using System.Collections.Generic;
using UnityEngine;

public class IABAndroid
{
    public static readonly List<string> Calls = new List<string>();

    public static void restoreTransactions()
    {
        Calls.Add("restoreTransactions");
        Debug.Log("IABAndroid.restoreTransactions");
    }
}
