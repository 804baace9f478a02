/*
 * Leaderboard time ranges, today, week and all time, numbered zero to two.
 */
using UnityEngine;


public enum GameCenterLeaderboardTimeScope {
    Today = 0,
    Week = 1,
    AllTime = 2
}
