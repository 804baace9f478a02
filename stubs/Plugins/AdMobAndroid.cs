// Stand-in for the AdMob Android plugin binding: records each call in Calls and logs it; shows no banner.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdMobAndroid
{
    /// <summary>The calls made, e.g. "createBanner phone320x50 352 718"; tests read and clear it.</summary>
    public static readonly List<string> Calls = new List<string>();

    public static void init(string publisherId)
    {
        Record("init " + publisherId);
    }

    /// <summary>The type is the game's AdMobAndroidAd, which this assembly cannot name.</summary>
    public static void createBanner(Enum bannerType, float xPos, float yPos)
    {
        Record("createBanner " + bannerType + " " + xPos + " " + yPos);
    }

    public static void destroyBanner()
    {
        Record("destroyBanner");
    }

    public static void refreshAd()
    {
        Record("refreshAd");
    }

    /// <summary>Android's display density: dpi / 160 (1 at mdpi, 2 at xhdpi).</summary>
    public static float getScreenDensity()
    {
        Record("getScreenDensity");
        return Screen.dpi / 160f;
    }

    static void Record(string call)
    {
        Calls.Add(call);
        Debug.Log("AdMobAndroid." + call);
    }
}
