/*
 * Drives scene loading through LoadLevelHelper. It covers the loading screen with its tip and
 * activity view, the additive scene load, the pause that waits for a click, cinematics without tip
 * or pause, the progress tracker, the choice of tips from LoadingInfos, and where the episode
 * entry leads. Loaded looks for the additive-load message in UnityHost's log to tell when a scene
 * has arrived. The constructor clears the recorded wrapper calls and episodes, and sets the
 * metrics config for LEVEL_CINEMATIC_CHOSEN before Boot.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class LoadingTests : PlayerStartTests
{
    public LoadingTests()
    {
        EtceteraWrapper.Calls.Clear();
        ProgressManager.Episodes.Clear();
        // The metrics config is set before Boot so it is already in place when the game starts.
        // The episode test waits for this event on the server.
        server.ClientConfig["metrics"] = new List<object> { (long)Metrics.Event.LEVEL_CINEMATIC_CHOSEN };
        Boot();
    }

    private static bool Loaded(string scene)
    {
        return UnityHost.Logs.Any(l => l.Value == "(stand-in) loading scene " + scene + " (additive)");
    }

    [Fact]
    public void ALevelLoadsBehindItsTipPausedUntilAClick()
    {
        LoadLevelHelper.ParamObject.mLevelToLoad = 1;
        CharacterManager characters = CharacterManager.Instance();
        // Loading first switches to the Loading scene, which shows a tip. The target scene is
        // added only later.
        LoadLevelHelper.LoadLevel("LevelLoader", new List<LoadingScreenWaitableObject>(), true);
        Assert.Equal("Loading", Application.loadedLevelName);
        UnityHost.RunFrame();
        // Line breaks are replaced with spaces so the shown tip can be compared with the localized
        // strings.
        string tip = GameObject.Find("TIP_TEXT").GetComponent<TextMesh>().text.Replace("\n", " ");
        Assert.Contains(GameObject.Find("TIP_TITLE").GetComponent<TextMesh>().text, new[] { "TIP", "DID YOU KNOW?" });
        Assert.Contains(tip, new[] { "TIP_OBJECTIVES", "TIP_TREASURE", "FACT_POTTERY", "FACT_DOGS" }.Select(k => LocalizationManager.GetLocalizedText(k).str));
        Assert.Equal("Loading...", EtceteraWrapper.ActivityView);
        Assert.False(GameObject.Find("TIP_CLICK").renderer.enabled);

        // At 2.4 s the level is not loaded yet and the screen reports progress between 19 and 20.
        UnityHost.RunSeconds(2.4f);
        Assert.False(Loaded("LevelLoader"));
        Assert.InRange(GameObject.Find("LoadingScreen").GetComponent<LoadingScreen>().GetProgress(), 19f, 20f);
        Assert.True(UnityHost.RunUntil(() => GameObject.Find("LevelStarter") != null, 20));
        Assert.True(Loaded("LevelLoader"));
        // Loading the level replaces the CharacterManager instance.
        Assert.NotSame(characters, CharacterManager.Instance());
        UnityHost.RunFrame();
        Assert.Null(GameObject.Find("LoadingScreen"));
        Assert.Null(GameObject.Find("ProgressTracker"));
        Assert.Null(GameObject.Find("Loading-AutoAdjustingCamera"));
        Assert.Null(EtceteraWrapper.ActivityView);
        // Once loaded, the game stays paused with a time scale of 0, and the click prompt replaces
        // the loading label.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(PauseManager.Instance().IsPauseActivated());
        Assert.True(GameObject.Find("TIP_CLICK").renderer.enabled);
        Assert.False(GameObject.Find("LOADING").renderer.enabled);

        // A click resumes time, removes the loading objects, and leaves the game camera culling
        // every layer (−1).
        Input.QueueClick(512, 384);
        UnityHost.RunFrames(2);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(PauseManager.Instance().IsPauseActivated());
        Assert.Equal(-1, GameObject.Find("AutoAdjustingCamera").camera.cullingMask);
        foreach (string name in new[] { "LevelStarter", "BackgroundLoadingScreen", "TIP_TITLE", "TIP_TEXT", "LOADING", "TIP_CLICK" })
        {
            Assert.Null(GameObject.Find(name));
        }
    }

    [Fact]
    public void ACinematicLoadsWithoutTipOrPause()
    {
        LoadLevelHelper.PlayCinematic(2);
        UnityHost.RunFrame();
        Assert.Null(GameObject.Find("TIP_TITLE"));
        Assert.NotNull(GameObject.Find("BackgroundLoadingScreen"));
        // A cinematic also has a minimum wait: at 1.9 s it has not loaded yet.
        UnityHost.RunSeconds(1.9f);
        Assert.False(Loaded("Cinematic2"));
        Assert.True(UnityHost.RunUntil(() => Loaded("Cinematic2"), 10));
        UnityHost.RunFrames(2);
        Assert.Null(GameObject.Find("LoadingScreen"));
        Assert.Null(GameObject.Find("BackgroundLoadingScreen"));
        Assert.Null(GameObject.Find("LevelStarter"));
        // No pause follows a cinematic, so time runs at 1 right away.
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(EtceteraWrapper.ActivityView);
    }

    [Fact]
    public void ProgressTrackerShowsTheLoadingProgress()
    {
        LoadLevelHelper.ParamObject.mLevelToLoad = 1;
        LoadLevelHelper.LoadLevel("LevelLoader", new List<LoadingScreenWaitableObject>(), true);
        GUIText text = GameObject.Find("ProgressTracker").guiText;
        UnityHost.RunFrame();
        // The tracker's text is red on the first frame. After ten frames it turns yellow and shows
        // the format "11   n.nn %".
        Assert.Equal(Color.red, text.material.color);
        UnityHost.RunFrames(10);
        Assert.Matches(new Regex(@"^11   \d+\.\d\d %$"), text.text);
        Assert.Equal(Color.yellow, text.material.color);

        // A tracker without a GUIText disables itself and logs the message below.
        ProgressTracker alone = new GameObject("Tracker").AddComponent<ProgressTracker>();
        UnityHost.RunFrame();
        Assert.False(alone.enabled);
        Assert.Contains(UnityHost.Logs, l => l.Value == "UtilityFramesPerSecond needs a GUIText component!");
    }

    [Fact]
    public void TipsAreChosenForTheLevelFromTheLoadingInfos()
    {
        int tips = 0;
        // 200 draws for level 20 should land between 110 and 170 tips; the rest are facts.
        for (int i = 0; i < 200; i++)
        {
            LoadLevelHelper.ParamObject.mLevelToLoad = 20;
            string text = new GameObject("LoadingScreenParams").AddComponent<LoadingScreenParams>().LoadingText;
            tips += text.StartsWith("TIP|") ? 1 : 0;
        }
        Assert.InRange(tips, 110, 170);

        LoadLevelHelper.ParamObject.mLevelToLoad = 99;
        // A level with no tips or facts in range gets an empty text and an error log.
        Assert.Equal(string.Empty, new GameObject("LoadingScreenParams").AddComponent<LoadingScreenParams>().LoadingText);
        Assert.Contains(UnityHost.Logs, l => l.Key == "Error" && l.Value == "No tips or facts were in range for level: 99");

        string root = Path.Combine(Path.GetTempPath(), "res-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(root, "Platform/Common/Configs"));
        // The first line, using pipes, is read as a fact. The second, using spaces, is logged as
        // an unknown loading info.
        File.WriteAllText(Path.Combine(root, "Platform/Common/Configs/LoadingInfos.txt"), "Fact|1|5|FACT_DOGS\nTip 1 5 TIP_JOY\n");
        string saved = Resources.Root;
        Resources.Root = root;
        try
        {
            LoadLevelHelper.ParamObject.mLevelToLoad = 3;
            Assert.Equal("FACT|FACT_DOGS", new GameObject("LoadingScreenParams").AddComponent<LoadingScreenParams>().LoadingText);
            Assert.Contains(UnityHost.Logs, l => l.Key == "Error" && l.Value == "Unknown loading info : Tip 1 5 TIP_JOY");
        }
        finally
        {
            // The resource root is put back even if an assertion fails, so later tests read the
            // real resources.
            Resources.Root = saved;
        }
    }

    [Fact]
    public void TheEpisodeEntryPlaysANewCinematicElseGoesToTheVillageOrTheWorldMap()
    {
        SaveGameGlobals.Instance.Profiles[0] = new SaveGameProfile("Ann");
        SaveGames.SetCurrentProfile(0);
        // A new profile on the default episode has not seen the cinematic, so entering the world
        // map goes through EpisodeInit into a cinematic load.
        ProgressManager.SetCurrentEpisodeToDefault();
        LoadLevelHelper.LoadWorldMap();
        Assert.Equal("EpisodeInit", Application.loadedLevelName);
        Assert.NotNull(GameObject.Find("BackgroundLoadingScreen"));
        UnityHost.RunFrame();
        Assert.Equal("Loading", Application.loadedLevelName);
        Assert.NotNull(GameObject.Find("CinematicParamObject"));
        // The activity view is shown and then hidden, in that order.
        Assert.Equal(new[] { "showActivityView Loading...", "hideActivityView" }, EtceteraWrapper.Calls.Take(2));
        Assert.True(UnityHost.RunUntil(() => server.ReceivedOf("event").Any(e => e["event"] == ((int)Metrics.Event.LEVEL_CINEMATIC_CHOSEN).ToString()), 200));
        Assert.True(UnityHost.RunUntil(() => Loaded("Cinematic1"), 200));

        // The cinematic, once seen, hands back to the episode's entry.
        UnityEngine.Object.Destroy(GameObject.Find("CinematicParamObject"));
        // With the cinematic recorded as played, the same entry goes to the world map.
        ProgressManager.CurrentProgress.OnCinematicPlayed(1);
        LoadLevelHelper.LoadWorldMap();
        UnityHost.RunFrame();
        Assert.Equal("WorldMap", Application.loadedLevelName);

        // While the gold of the last level is marked as just unlocked, the entry goes to MetaGoal
        // instead.
        SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.LastLevelGoldJustUnlocked = true;
        LoadLevelHelper.LoadWorldMap();
        UnityHost.RunFrame();
        Assert.Equal("MetaGoal", Application.loadedLevelName);
    }
}
