// The scenes of the build, as the Unity player would have them: each builder creates the root objects
// that the game's code expects or looks up by name.
using UnityEngine;

public static class PlayerScenes
{
    public const string First = "AppInit";

    /// <summary>The level scene, which the loading screen loads (LoadingScreenParams.NextLevel).</summary>
    public const string Level = "LevelLoader";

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
        // The main menu: its camera, the container of its 3D assets, and the menu. Here too are the store
        // link and the survey button of review builds (in other builds its watchdog removes it).
        UnityHost.RegisterScene("Menu", () =>
        {
            NewCamera("AutoAdjustingCamera");
            new GameObject("3DObjectContainer");
            new GameObject("MenuManager").AddComponent<MenuManager>();
            new GameObject("AppStoreLinker").AddComponent<AppStoreLinker>();
            GameObject survey = new GameObject("Survey");
            survey.transform.position = new Vector3(80f, -48f, -800f);
            survey.AddComponent<BoxCollider>().size = new Vector3(128f, 64f, 0f);
            survey.AddComponent<SurveyWatchDog>();
            survey.AddComponent<SurveyClick>();
        });
        // The loading screen: it loads the scene that LoadingScreenParams names into itself.
        UnityHost.RegisterScene("Loading", () =>
        {
            NewCamera("Loading-AutoAdjustingCamera");
            new GameObject("LoadingScreen").AddComponent<LoadingScreen>();
            new GameObject("LoadingTimer").AddComponent<LoadingTimer>();
            GameObject tracker = new GameObject("ProgressTracker");
            tracker.AddComponent<GUIText>();
            tracker.AddComponent<ProgressTracker>();
        });
        // The level, loaded additively by the loading screen: its background, fitted to the camera's
        // view, is baked with the level's decor by the BackgroundBaker; started with the argument
        // "screenshot", it takes its own screenshot.
        UnityHost.RegisterScene(Level, () =>
        {
            Camera camera = NewCamera("AutoAdjustingCamera");
            GameObject background = new GameObject("Background");
            background.AddComponent<MeshRenderer>();
            background.AddComponent<RectangleScript>().camera = camera;
            new GameObject("BackgroundBaker").AddComponent<BackgroundBaker>().BackgroundGameObject = background;
            new GameObject("DelayedScreenshot").AddComponent<DelayedScreenshot>();
            // The tutorial's dialog, whose tween fades its text in, and its arrow.
            GameObject dialog = (GameObject)Object.Instantiate(AssetLoader.Load<GameObject>("GUI/TextLithosBlack"));
            dialog.name = "ScenarioDisplay";
            dialog.GetComponent<TextMesh>().anchor = TextAnchor.MiddleCenter;
            dialog.AddComponent<UnityTween>().alphas = new[] { new TweenAlphaObject { totalTime = 0.75f, tweenValue = 1f } };
            dialog.AddComponent<ScenarioDisplay>().FontColor = new Color(43f / 255f, 43f / 255f, 38f / 255f);
            new GameObject("TutorialAnimation").AddComponent<TutorialAnimation>();
        });
        // The episode's entry: a new cinematic, the village or the world map.
        UnityHost.RegisterScene("EpisodeInit", () => new GameObject("EpisodeInitState").AddComponent<EpisodeInitState>());
        // The village: its camera, the unlock's beetle (its fairy dust off until the unlock) and the screen.
        UnityHost.RegisterScene("MetaGoal", () =>
        {
            NewCamera("AutoAdjustingCamera");
            GameObject unlock = new GameObject("MetaGoalUnlockAnimation");
            unlock.AddComponent<ParticleEmitter>().emit = false;
            unlock.AddComponent<MetaGoalAnimation>();
            new GameObject("MetaGoalGUI").AddComponent<MetaGoalGUI>();
        });
        // The world map, whose scripts are not here: it holds what the code here finds in it.
        UnityHost.RegisterScene("WorldMap", () =>
        {
            NewCamera("AutoAdjustingCamera_menu");
            new GameObject("WorldMapGui").AddComponent<WorldMapGUI>();
        });
        // The cinematics, whose scripts are not here: they load with nothing in them.
        for (int i = 1; i <= 10; i++)
        {
            UnityHost.RegisterScene("Cinematic" + i, () => { });
        }
    }

    /// <summary>A camera on the game's screen: 1024 x 768 units, y going down from 0.</summary>
    private static Camera NewCamera(string name)
    {
        Camera camera = new GameObject(name).AddComponent<Camera>();
        camera.orthographicSize = 384f;
        camera.transform.position = new Vector3(512f, -384f, -1000f);
        return camera;
    }

    /// <summary>What the native splash plugin does once the boot is done: it asks for the main menu.</summary>
    public static void AfterBoot()
    {
        GameObject.Find("LORVOZAManager").SendMessage("MainMenuNotification", string.Empty);
    }
}
