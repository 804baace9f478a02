/*
 * Tests for the village scene ("MetaGoal"). They cover the building stages it draws for the
 * current episode's gold count, the unlock animation after a newly won gold, where Continue and
 * Escape lead, the cheat keys, the pyramid star and the rating prompt. The constructor resets the
 * static review stub and the episode list, and sets the server's client configuration to report
 * the four rating-prompt metric events before booting. It then makes profile "Ann" current on the
 * default episode. OpenVillage writes golds into that profile and loads the scene, and the helpers
 * read sprites by name, queue clicks and keys, and check logs and server events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class VillageTests : PlayerStartTests
{
    public VillageTests()
    {
        EtceteraWrapper.Calls.Clear();
        EtceteraWrapper.Review = null;
        ProgressManager.Episodes.Clear();
        // Each event is stored as a boxed long inside the list of the metrics entry that the
        // server hands to the client.
        server.ClientConfig["metrics"] = new[] { Metrics.Event.RatePromptShown, Metrics.Event.RatePromptWillOpenMarket, Metrics.Event.RatePromptRemindMeLater, Metrics.Event.RatePromptDontAskAgain }
            .Select(e => (object)(long)e).ToList();
        Boot();
        SaveGameGlobals.Instance.Profiles[0] = new SaveGameProfile("Ann");
        SaveGames.SetCurrentProfile(0);
        ProgressManager.SetCurrentEpisodeToDefault();
    }

    public override void Dispose()
    {
        // One test selects the second episode, so the selection is cleared here to keep it from
        // leaking into later tests.
        EpisodesManager.Instance.SelectContent(null);
        base.Dispose();
    }

    /// <summary>Gives the current episode golds on levels 1 to gold and opens the village, as the episode's entry does.</summary>
    private static void OpenVillage(int gold, bool justWon)
    {
        SaveGameProfileEpisode episode = SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode;
        // Levels 1 to gold each get one gold, so a gold of 0 writes nothing.
        for (int level = 1; level <= gold; level++)
        {
            episode.Gold[level] = 1;
        }
        episode.LastLevelGoldJustUnlocked = justWon;
        episode.Save();
        Application.LoadLevel("MetaGoal");
        UnityHost.RunFrame();
    }

    /// <summary>The shown sprite of that name, or null.</summary>
    private static GameObject Shown(string sprite)
    {
        // Only objects with a matching name have their renderer checked, and SingleOrDefault
        // throws if two shown sprites share the name.
        return UnityHost.Objects().SingleOrDefault(o => o.name == sprite && o.GetComponent<MeshRenderer>().enabled);
    }

    private static float Alpha(string sprite)
    {
        // Reads the first vertex colour's alpha, so it fails when the sprite is not shown.
        return Shown(sprite).GetComponent<MeshFilter>().mesh.colors[0].a;
    }

    private static Vector3 Center(string sprite)
    {
        return Shown(sprite).renderer.bounds.center;
    }

    private static string Label(string name)
    {
        return GameObject.Find(name).GetComponent<TextLabel>().Text;
    }

    private static void ClickContinue()
    {
        BoxCollider box = GameObject.Find("BackButton").GetComponent<BoxCollider>();
        // Unlike the tutorial's ClickOn, this goes through the first camera in the scene.
        Vector3 screen = Camera.allCameras[0].WorldToScreenPoint(box.transform.TransformPoint(box.center));
        Input.QueueClick(screen.x, screen.y);
        UnityHost.RunFrame();
    }

    private static void Key(KeyCode key)
    {
        Input.QueueKey(key);
        UnityHost.RunFrames(2);
    }

    private static bool Loaded(string scene)
    {
        // Looks for the log line written when that scene is loaded.
        return UnityHost.Logs.Any(l => l.Value == "(stand-in) loading scene " + scene);
    }

    private bool Sent(Metrics.Event metric)
    {
        // The event's code is compared as a string, and server events are polled up to the limit
        // of 200.
        return UnityHost.RunUntil(() => server.ReceivedOf("event").Any(e => e["event"] == ((int)metric).ToString()), 200);
    }

    [Fact]
    public void TheVillageShowsTheStagesOfTheGoldCountWithItsLockedPreviewsPulsing()
    {
        OpenVillage(20, false);
        Assert.Equal("20", Label("UnlockTopLabel Bar"));
        Assert.Contains("40", Label("UnlockTotalLabel"));
        // The first house is at its 4th stage of 5, its last stage's preview over it; the star is hidden.
        Assert.Null(Shown("assets_state19"));
        Assert.Equal(1f, Alpha("assets_state20"));
        Assert.Equal(0f, Alpha("assets_state39"));
        Assert.Null(Shown("assets_state41"));
        Assert.Null(Shown("metagoal_beetle"));

        UnityHost.RunSeconds(4f);
        // The locked preview pulses, so its alpha is near 0.2 after 4 s and back near 0 after
        // another 2.5 s.
        Assert.InRange(Alpha("assets_state39"), 0.19f, 0.2f);
        UnityHost.RunSeconds(2.5f);
        Assert.InRange(Alpha("assets_state39"), 0f, 0.01f);
    }

    [Fact]
    public void AGoldJustWonPlaysTheUnlockThenContinueAsksForARatingAndGoesBackToTheLevel()
    {
        // Makes Continue go through the loading screen to the level loader instead of the world
        // map.
        LoadLevelHelper.ParamObject.mSceneToLoad = "LevelLoader";
        OpenVillage(5, true);
        // Opening the village clears the just-won flag in the saved episode, which is read back
        // fresh here.
        Assert.False(new SaveGameProfileEpisode("Ann", ProgressManager.DefaultEpisodeProductIdentifier).LastLevelGoldJustUnlocked);
        // The 5th gold takes the 4th house to its 2nd stage: hidden until the fade, over the 1st.
        Assert.Equal(0f, Alpha("assets_state5"));
        Assert.Equal(1f, Alpha("assets_state53"));
        ParticleEmitter dust = GameObject.Find("MetaGoalUnlockAnimation").GetComponent<ParticleEmitter>();

        UnityHost.RunSeconds(0.46f);
        Assert.Null(Shown("metagoal_beetle"));
        // The beetle appears between 0.46 s and 0.52 s, with the glow centred on it horizontally
        // and the dust emitting.
        UnityHost.RunSeconds(0.06f);
        Assert.Equal(new Vector3(316f, -566f), (Vector3)(Vector2)Center("metagoal_beetle"));
        Assert.Equal(Center("metagoal_beetle").x, Center("metagoal_glow").x);
        Assert.True(dust.emit);
        // A click on Continue during the animation leaves the scene where it is.
        ClickContinue();
        Assert.Equal("MetaGoal", Application.loadedLevelName);

        UnityHost.RunSeconds(4.4f);
        float beetle = Alpha("metagoal_beetle");
        Assert.InRange(beetle, 0.4f, 0.6f);
        // The new stage fades in as the old one fades out, so at this point their alphas add up to
        // 1, and the beetle's alpha matches the old stage's.
        Assert.Equal(1f - beetle, Alpha("assets_state5"), 3);
        Assert.Equal(beetle, Alpha("assets_state53"), 3);
        Assert.False(dust.emit);
        UnityHost.RunSeconds(0.6f);
        Assert.Equal(1f, Alpha("assets_state5"), 3);

        ClickContinue();
        // Five golds bring up the rating prompt, while the next test shows that four do not.
        Assert.NotNull(GameObject.Find("RateApp(Clone)"));
        Assert.Equal("Loading", Application.loadedLevelName);
        Assert.Equal("LevelLoader", GameObject.Find("LoadingScreenParams").GetComponent<LoadingScreenParams>().NextLevel);
    }

    [Fact]
    public void AGoldCountOffTheRateFrequencyContinuesToTheWorldMapWithoutRating()
    {
        OpenVillage(4, true);
        UnityHost.RunSeconds(5.6f);
        ClickContinue();
        Assert.Null(GameObject.Find("RateApp(Clone)"));
        Assert.True(Loaded("EpisodeInit"));
    }

    [Fact]
    public void WithoutANewGoldContinueAndEscapeGoBackToTheWorldMap()
    {
        OpenVillage(3, false);
        ClickContinue();
        Assert.True(Loaded("EpisodeInit"));

        // Clearing the logs makes the next check see only the load caused by Escape.
        UnityHost.Logs.Clear();
        Application.LoadLevel("MetaGoal");
        UnityHost.RunFrame();
        Key(KeyCode.Escape);
        Assert.True(Loaded("EpisodeInit"));
    }

    [Fact]
    public void TheCheatKeysChangeTheCountOnlyWithTheCheatSwitchOn()
    {
        OpenVillage(20, false);
        // Without the cheat switch, Q leaves the count at 20.
        Key(KeyCode.Q);
        Assert.Equal("20", Label("UnlockTopLabel Bar"));

        FieldInfo cheat = typeof(ConfigSwitcher).GetField("_IsCheatEnabled", BindingFlags.NonPublic | BindingFlags.Static);
        // Turns on the private static switch by reflection; the finally block turns it off again
        // because the value outlives this test.
        cheat.SetValue(null, true);
        try
        {
            Assert.Equal(0f, Alpha("assets_state21"));
            // W adds one gold (20 to 21) and shows the 21st stage, and Q resets the count to 0.
            Key(KeyCode.W);
            Assert.Equal("21", Label("UnlockTopLabel Bar"));
            Assert.Equal(1f, Alpha("assets_state21"));
            Key(KeyCode.Q);
            Assert.Equal("0", Label("UnlockTopLabel Bar"));
            Assert.Null(Shown("assets_state20"));
            Assert.NotNull(Shown("assets_state50"));
        }
        finally
        {
            cheat.SetValue(null, false);
        }
    }

    [Fact]
    public void TheFinishedGameUnlocksThePyramidStarOnce()
    {
        LoadLevelHelper.ParamObject.mGameFinished = true;
        OpenVillage(2, false);
        // Opening the village clears the game-finished flag and saves the star as unlocked, so the
        // glow plays only on this first visit.
        Assert.False(LoadLevelHelper.ParamObject.mGameFinished);
        Assert.True(new SaveGameProfileEpisode("Ann", ProgressManager.DefaultEpisodeProductIdentifier).PyramidAlreadyUnlocked);
        Assert.Equal(0f, Alpha("assets_state41"));
        UnityHost.RunSeconds(0.6f);
        // Only the glow and the dust mark the star, at its place.
        Assert.Null(Shown("metagoal_beetle"));
        Assert.Equal(new Vector3(683f, -65f), (Vector3)(Vector2)Center("metagoal_glow"));

        Application.LoadLevel("MetaGoal");
        UnityHost.RunSeconds(0.6f);
        // On the second visit the star is drawn at full alpha with no glow.
        Assert.Equal(1f, Alpha("assets_state41"));
        Assert.Null(Shown("metagoal_glow"));
    }

    [Fact]
    public void TheSecondEpisodeUnlocksThePyramidStarAfterLevel15EvenWithoutGold()
    {
        EpisodesManager.Instance.SelectContent(EpisodesManager.Instance.ContentList[1]);
        SaveGameGlobals.Instance.CurrentProfile.SetCurrentEpisode(EpisodesManager.Instance.ContentList[1].ProductIdentifier);
        // Level 15 completed is enough for the second episode's star, even with no gold.
        SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.HighestLevelCompleted = 15;
        OpenVillage(0, false);
        Assert.True(SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.PyramidAlreadyUnlocked);
        UnityHost.RunSeconds(0.6f);
        Assert.Null(Shown("metagoal_beetle"));
        Assert.Equal(new Vector3(170f, -134f), (Vector3)(Vector2)Center("metagoal_glow"));
        UnityHost.RunSeconds(5f);
        ClickContinue();
        Assert.True(Loaded("EpisodeInit"));
    }

    [Fact]
    public void TheRatingPromptWaitsForTheWorldMapAndAsksOnce()
    {
        OpenVillage(1, false);
        UnityEngine.Object.Instantiate(AssetLoader.Load<GameObject>("RateApp"));
        UnityHost.RunFrames(2);
        // Created in the village, the prompt does not ask for a review yet.
        Assert.DoesNotContain(EtceteraWrapper.Calls, c => c.StartsWith("askForReviewNow"));

        Application.LoadLevel("WorldMap");
        UnityHost.RunFrames(3);
        // Within three frames of the world map loading, it asks exactly once, with this title and
        // message.
        Assert.Single(EtceteraWrapper.Calls, c => c.StartsWith("askForReviewNow"));
        Assert.Equal(new[] { "Rate the game", "If you enjoy the game, please take a moment to rate it." }, EtceteraWrapper.Review);
        Assert.True(Sent(Metrics.Event.RatePromptShown));

        EtceteraWrapper.AnswerReview("Later");
        Assert.True(Sent(Metrics.Event.RatePromptRemindMeLater));
        // "Later" leaves the game unrated and keeps the prompt object alive.
        Assert.Equal(0, SaveGameGlobals.Instance.HasRatedGame);
        Assert.NotNull(GameObject.Find("RateApp(Clone)"));
    }

    [Fact]
    public void RatingOrDecliningMarksTheGameRatedAndAnOpenSharePostRemovesThePrompt()
    {
        Application.LoadLevel("WorldMap");
        foreach (string answer in new[] { "Rate", "Never" })
        {
            // Reset on each pass so that both answers are checked starting from unrated.
            SaveGameGlobals.Instance.HasRatedGame = 0;
            UnityEngine.Object.Instantiate(AssetLoader.Load<GameObject>("RateApp"));
            UnityHost.RunFrame();
            EtceteraWrapper.AnswerReview(answer);
            Assert.Equal(1, SaveGameGlobals.Instance.HasRatedGame);
            UnityHost.RunFrame();
            // After either answer the game is marked rated, and the prompt is gone a frame later.
            Assert.Null(GameObject.Find("RateApp(Clone)"));
        }
        Assert.True(Sent(Metrics.Event.RatePromptWillOpenMarket));
        Assert.True(Sent(Metrics.Event.RatePromptDontAskAgain));

        EtceteraWrapper.Calls.Clear();
        SaveGameGlobals.Instance.HasRatedGame = 0;
        // With an object named "FacebookPost" present, the prompt removes itself without calling
        // the review stub at all.
        new GameObject("FacebookPost");
        UnityEngine.Object.Instantiate(AssetLoader.Load<GameObject>("RateApp"));
        UnityHost.RunFrames(2);
        Assert.Null(GameObject.Find("RateApp(Clone)"));
        Assert.Empty(EtceteraWrapper.Calls);
    }
}
