// The scenes of the build, as the Unity player would have them: each builder creates the root objects
// that the game's code expects or looks up by name.
using UnityEngine;

public static class PlayerScenes
{
    public const string First = "AppInit";

    /// <summary>The level scene, which the loading screen loads (LoadingScreenParams.NextLevel).</summary>
    public const string Level = "Level";

    /// <summary>Registers every scene that the game loads; metricsUrl is where the metrics client posts.</summary>
    public static void Register(string metricsUrl)
    {
        UnityHost.RegisterScene("AppInit", () =>
        {
            new GameObject("AppInit").AddComponent<AppInit>();
            // Created inactive so that the inspector value is in place before Awake, as in a scene.
            GameObject metrics = new GameObject("MetricsManager");
            metrics.SetActive(false);
            metrics.AddComponent<MetricsManagerScript>().URL = metricsUrl;
            metrics.SetActive(true);
            new GameObject("AdManager").AddComponent<AdManagerScript>();
            // The native plugins send their messages to this object by name.
            new GameObject("LORVOZAManager").AddComponent<LORVOZAManager>();
        });
        // The sprite cache scene: its sprites come from SpriteSet here, so it holds no object of its own.
        UnityHost.RegisterScene("AppInitAdditiveiOS", () => { });
        // The main menu; its objects come with the menu scripts. Here too are the store link and the
        // survey button of review builds (in other builds its watchdog removes it).
        UnityHost.RegisterScene("Menu", () =>
        {
            new GameObject("AppStoreLinker").AddComponent<AppStoreLinker>();
            GameObject survey = new GameObject("Survey");
            survey.AddComponent<SurveyWatchDog>();
            survey.AddComponent<SurveyClick>();
        });
        // The level, loaded additively by the loading screen; started with the argument "screenshot", it
        // takes its own screenshot.
        UnityHost.RegisterScene(Level, () => new GameObject("DelayedScreenshot").AddComponent<DelayedScreenshot>());
    }

    /// <summary>What the native splash plugin does once the boot is done: it asks for the main menu.</summary>
    public static void AfterBoot()
    {
        GameObject.Find("LORVOZAManager").SendMessage("MainMenuNotification", string.Empty);
    }
}
