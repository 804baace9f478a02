// Stand-in for the Game Center plugin binding: records each call in Calls and logs it; no player is signed in.
using System.Collections.Generic;
using UnityEngine;

public class GameCenterBinding
{
    /// <summary>The calls made, e.g. "reportAchievement game.achievement.FirstGold 100"; tests read and clear it.</summary>
    public static readonly List<string> Calls = new List<string>();

    public static float getAchievementPercent(string achievementId)
    {
        Record("getAchievementPercent " + achievementId);
        return 0f;
    }

    public static void reportAchievement(string achievementId, float percentComplete)
    {
        Record("reportAchievement " + achievementId + " " + percentComplete);
    }

    static void Record(string call)
    {
        Calls.Add(call);
        Debug.Log("GameCenterBinding." + call);
    }
}
