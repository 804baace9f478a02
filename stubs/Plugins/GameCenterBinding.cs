// Stand-in for the Game Center plugin binding: records each call in Calls and logs it; not signed in unless a test sets SignedIn.
using System.Collections.Generic;
using UnityEngine;

public class GameCenterBinding
{
    /// <summary>The calls made, e.g. "reportAchievement game.achievement.FirstGold 100"; tests read and clear it.</summary>
    public static readonly List<string> Calls = new List<string>();

    /// <summary>Stand-in only: whether a player is signed in; reports count only then.</summary>
    public static bool SignedIn;

    /// <summary>Stand-in only: the percent the service holds for each achievement id.</summary>
    public static readonly Dictionary<string, float> Percents = new Dictionary<string, float>();

    public static float getAchievementPercent(string achievementId)
    {
        Record("getAchievementPercent " + achievementId);
        float percent;
        return SignedIn && Percents.TryGetValue(achievementId, out percent) ? percent : 0f;
    }

    public static void reportAchievement(string achievementId, float percentComplete)
    {
        Record("reportAchievement " + achievementId + " " + percentComplete);
        if (SignedIn)
        {
            Percents[achievementId] = percentComplete;
        }
    }

    static void Record(string call)
    {
        Calls.Add(call);
        Debug.Log("GameCenterBinding." + call);
    }
}
