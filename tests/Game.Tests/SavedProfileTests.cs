using UnityEngine;

/// <summary>
/// What the progress, achievement and building tests share: a fresh world with the build switches
/// read again, a metrics client whose server is unreachable, and the profile "Ann" current with the
/// default episode.
/// </summary>
public abstract class SavedProfileTests
{
    protected SaveGameProfile profile;

    protected SavedProfileTests()
    {
        UnityHost.Reset();
        UnityHost.HostMap["metrics.example"] = "127.0.0.1:9";
        ConfigSwitcher.BuildConfig.Reset();
        ProgressManager.Episodes.Clear();
        GameCenterBinding.Calls.Clear();
        new GameObject("Metrics").AddComponent<MetricsManagerScript>();
        SaveGames.Init();
        profile = new SaveGameProfile("Ann");
        SaveGameGlobals.Instance.Profiles[0] = profile;
        SaveGames.SetCurrentProfile(0);
        ProgressManager.Init();
    }
}
