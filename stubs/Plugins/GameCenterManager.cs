// Stand-in for the Game Center plugin's event holder: events fire only when a test or the host raises them.
using System;
using UnityEngine;

public class GameCenterManager
{
    public static event Action<string> reportAchievementFinished;
    public static event Action playerAuthenticated;
    public static event Action<string> playerFailedToAuthenticate;

    /// <summary>Stand-in only: the service's answer that a report of the achievement was done.</summary>
    public static void RaiseReportAchievementFinished(string achievementId)
    {
        Debug.Log("GameCenterManager.reportAchievementFinished " + achievementId);
        if (reportAchievementFinished != null)
        {
            reportAchievementFinished(achievementId);
        }
    }
}
