// Stand-in for the Facebook plugin: calls are logged; no session is ever opened.
using UnityEngine;

public static class FacebookWrapper
{
    public static void Init(string appId)
    {
        Debug.Log("(Facebook stand-in) Init " + appId);
    }
}
