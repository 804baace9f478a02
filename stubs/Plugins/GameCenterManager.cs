// Stand-in for the Game Center plugin's event holder: no player is signed in, so its events never fire.
using System;

public class GameCenterManager
{
    public static event Action<string> reportAchievementFinished;
    public static event Action playerAuthenticated;
    public static event Action<string> playerFailedToAuthenticate;

}
