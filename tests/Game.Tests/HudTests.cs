/*
 * Checks the in-level HUD after PlayerStartTests boots the game and TutorialTests starts a level.
 * It covers text counters and objectives, which icons show at which level, the feedback when an
 * objective completes, and the countdown bar with its warning loop and time-over effect. It also
 * covers the relayout after a screen-size change, the scenario arrows, the won-with-gold animation
 * and the menu button. The helpers find objects by name or scan every live TextMesh, so the
 * assertions depend on the HUD's object names and positions.
 */
using System;
using System.Linq;
using LegionTools.Tutorial;
using UnityEngine;
using Xunit;

public class HudTests : PlayerStartTests
{
    /// <summary>
    /// Every test starts from a freshly booted game.
    /// </summary>
    public HudTests()
    {
        Boot();
    }

    private static ResourceGUI Hud
    {
        // Looked up by name on every access, so the value follows whichever ResourceGUI is alive
        // at that moment.
        get { return GameObject.Find("ResourceGUI").GetComponent<ResourceGUI>(); }
    }

    private static Button MenuButton
    {
        get { return ((QuitToMenu)UnityEngine.Object.FindObjectOfType(typeof(QuitToMenu))).GetComponent<Button>(); }
    }

    private static string[] Texts()
    {
        // Only text meshes whose renderer is enabled are included, so hidden counters do not count
        // as shown.
        return UnityHost.Objects().Select(o => o.GetComponent<TextMesh>()).Where(t => t != null && t.renderer.enabled).Select(t => t.text).ToArray();
    }

    private static bool Shown(string sprite)
    {
        // GameObject.Find returns null for a missing name, so this throws rather than returning
        // false.
        return GameObject.Find(sprite).renderer.enabled;
    }

    private static Objective[] Objectives
    {
        get { return ObjectiveManager.Objectives.ToArray(); }
    }

    private static AudioSource TimerSound()
    {
        // Returns null when no looping source exists. The tests use this for the warning loop
        // either not started yet or removed with the HUD.
        return GameObject.Find("AudioManager").GetComponents<AudioSource>().FirstOrDefault(s => s.loop);
    }

    [Fact]
    public void TheHudShowsTheLevelsResourcesTimeAndObjectivesWhenTheLevelStarts()
    {
        // Level 5 starts with 120 gold, as the 125 after AddGold(5) in a later test shows.
        TutorialTests.StartLevel(5);
        UnityHost.RunFrame();
        Assert.Equal("Menu", MenuButton.textLabel.Text);
        foreach (string text in new[] { "120", "60", "3/3", "2/2", "Harvest 3 food eggs", "Clear a rock" })
        {
            Assert.Contains(text, Texts());
        }
        // No visible counter may show 0, since counters start from the level's values.
        Assert.DoesNotContain("0", Texts());
        Assert.False(Shown("top_icon_civilization"));
        Assert.False(Shown("top_icon_egg"));
        Assert.Equal("Harvest 3 food eggs", Objectives[0].textMesh.text);
        // Objective lines are stacked 22 units apart, the first one above the second.
        Assert.Equal(22f, Objectives[0].textMesh.transform.position.y - Objectives[1].textMesh.transform.position.y, 3);
        Assert.Equal(2, UnityHost.Objects().Count(o => o.name == "icon_objectif_off" && o.renderer.enabled));
        Assert.Equal(0, UnityHost.Objects().Count(o => o.name == "icon_objectif_on" && o.renderer.enabled));
        Assert.True(Shown("icon_amber"));
        Assert.True(Shown("time_bar_countdown_front"));

        // After 6 s of the 60 s countdown the bar is 1 − 6 / 60 = 0.9 of its starting height. The
        // check rounds to whole units.
        float height = GameObject.Find("time_bar_countdown_front").renderer.bounds.size.y;
        UnityHost.RunSeconds(6f);
        Assert.Equal(height * 0.9f, GameObject.Find("time_bar_countdown_front").renderer.bounds.size.y, 0);
    }

    [Fact]
    public void JoyShowsFromLevel13AndEggsFromLevel9()
    {
        // A new ResourceGUI is built for each level, and Last reads the icons it has just created
        // rather than older ones.
        foreach (int level in new[] { 8, 9, 12, 13 })
        {
            LoadLevelHelper.ParamObject.mLevelToLoad = level;
            new GameObject("ResourceGUI").AddComponent<ResourceGUI>().Init();
            Assert.Equal(level >= 13, UnityHost.Objects().Last(o => o.name == "top_icon_civilization").renderer.enabled);
            Assert.Equal(level >= 9, UnityHost.Objects().Last(o => o.name == "top_icon_egg").renderer.enabled);
        }
    }

    [Fact]
    public void CountsFollowTheResourcesAndACompletedObjectiveIsCheckedWithItsFeedback()
    {
        TutorialTests.StartLevel(5);
        ResourceManager.Instance().AddGold(5);
        // Demolishing a rock completes "Clear a rock", the second objective. This gives one
        // checked icon and one glow.
        ObjectiveEventManager.Instance().OnEventRockDemolished();
        UnityHost.RunFrame();
        Assert.Contains("125", Texts());
        Assert.Equal(1, UnityHost.Objects().Count(o => o.name == "icon_objectif_on" && o.renderer.enabled));
        Assert.Equal(1, UnityHost.Objects().Count(o => o.name == "glow_text" && o.renderer.enabled));
        Vector3 scale = Objectives[1].textMesh.transform.localScale;
        // The completed line grows to 1.1 of its scale by 1.6 s, has the glow fully opaque by 2.6
        // s, and is back to its first scale by 5.6 s.
        UnityHost.RunSeconds(1.6f);
        Assert.Equal(scale * 1.1f, Objectives[1].textMesh.transform.localScale);
        UnityHost.RunSeconds(1f);
        Assert.Equal(1f, UnityHost.Objects().Single(o => o.name == "glow_text" && o.renderer.enabled).GetComponent<MeshFilter>().mesh.colors[0].a);
        UnityHost.RunSeconds(3f);
        Assert.Equal(scale, Objectives[1].textMesh.transform.localScale);
        // One of two objectives done leaves the level open. The three egg events below complete
        // it.
        Assert.False(ObjectiveManager.LevelCompleted);

        for (int i = 0; i < 3; i++)
        {
            ObjectiveEventManager.Instance().OnEventFoodEggProduced();
        }
        UnityHost.RunFrame();
        // The egg counter is the text at (50, −65).
        Assert.Equal("3", UnityHost.Objects().Select(o => o.GetComponent<TextMesh>()).First(t => t != null && t.transform.position.x == 50f && t.transform.position.y == -65f).text);
        Assert.True(ObjectiveManager.LevelCompleted);
        // Completing the level stops the clock and greys out the bar.
        Assert.False(ResourceManager.Instance().IsTimeRunning());
        Assert.Equal(Color.gray, GameObject.Find("time_bar_countdown_front").GetComponent<MeshFilter>().mesh.colors[0]);
    }

    [Fact]
    public void TheTimeWarningPlaysItsLoopTurnsTheBarRedAndTimeOverShrinksTheBeetle()
    {
        TutorialTests.StartLevel(5);
        // The warning begins between 44 s and 46 s. Before it there is no looping source at all.
        UnityHost.RunSeconds(44f);
        Assert.Null(TimerSound());
        Assert.True(Shown("time_bar_countdown_front"));
        UnityHost.RunSeconds(2f);
        Assert.True(TimerSound().isPlaying);
        Assert.False(Shown("time_bar_countdown_front"));
        Assert.True(Shown("time_bar_countdown_warning"));
        Assert.True(GameObject.Find("icon_amber").GetComponent<UnityTween>().loopArray);

        // At 61 s the 60 s countdown is over: the loop stops, the amber icon tweens to zero scale,
        // and it fades out.
        UnityHost.RunSeconds(15f);
        Assert.True(ResourceManager.Instance().GetProgress() >= 1f);
        Assert.False(TimerSound().isPlaying);
        Assert.Contains(GameObject.Find("icon_amber").GetComponents<UnityTween>(), t => t.scales[0].tweenValue.Equals(Vector3.zero));
        Assert.Equal(0f, GameObject.Find("icon_amber").GetComponent<MeshFilter>().mesh.colors[0].a);
    }

    [Fact]
    public void TheTimerSoundStopsWhenTheLevelIsCompletedAndGoesWithTheHud()
    {
        TutorialTests.StartLevel(5);
        // 46 s is inside the warning, so the loop is playing before the level is completed.
        UnityHost.RunSeconds(46f);
        AudioSource sound = TimerSound();
        Assert.True(sound.isPlaying);
        ObjectiveEventManager.Instance().OnEventRockDemolished();
        for (int i = 0; i < 3; i++)
        {
            ObjectiveEventManager.Instance().OnEventFoodEggProduced();
        }
        UnityHost.RunFrame();
        Assert.False(sound.isPlaying);
        // Disabling the HUD removes the looping source one frame later.
        Hud.enabled = false;
        UnityHost.RunFrame();
        Assert.Null(TimerSound());
    }

    [Fact]
    public void ANewScreenSizeLaysTheHudOutAgain()
    {
        TutorialTests.StartLevel(5);
        UnityHost.RunFrame();
        Vector2 gold = Hud.GetGoldPosition();
        // The gold position is the steak icon's position offset by (20, −20), with the y sign
        // flipped.
        Assert.Equal((Vector2)GameObject.Find("top_icon_steak").transform.position + new Vector2(20, -20), new Vector2(gold.x, -gold.y));
        // After the new screen size and a frame, the gold position and the gold text both shift by
        // (32, 64).
        UnityHost.SetScreen(960, 640, 132);
        UnityHost.RunFrame();
        Assert.Equal(gold + new Vector2(32, 64), Hud.GetGoldPosition());
        Assert.Equal(new Vector3(50 + 32, -10 - 64), (Vector3)(Vector2)UnityHost.Objects().Select(o => o.GetComponent<TextMesh>()).First(t => t != null && t.text == "120").transform.position);
    }

    [Fact]
    public void TheScenarioPointsItsArrowsAtTheHudAndTheBeetleCanLeaveWithTheGold()
    {
        TutorialTests.StartLevel(1);
        UnityHost.RunSeconds(1f);
        Assert.Equal(0f, ResourceManager.Instance().GetProgress());
        // Each click advances the level 1 scenario. After two clicks the arrow points 120 left of
        // and 57 below the centre of the objectives bar.
        Input.QueueClick(900, 100);
        UnityHost.RunSeconds(1f);
        Input.QueueClick(900, 100);
        UnityHost.RunFrames(2);
        Vector2 objectives = GameObject.Find("bar_top_right").GetComponent<MeshRenderer>().bounds.center;
        Assert.Equal(new Vector2(objectives.x - 120, objectives.y - 57), (Vector2)GameObject.Find("tuto1_arrow_on_top_up_right").transform.position);
        // The next click removes the right arrow and shows the left arrow.
        Input.QueueClick(900, 100);
        UnityHost.RunFrames(2);
        Assert.Null(GameObject.Find("tuto1_arrow_on_top_up_right"));
        Assert.Equal(new Vector2(6 + 48, -(338 - 120)), (Vector2)GameObject.Find("tuto1_arrow_on_top_up_left").transform.position);

        // A joy target moves the right arrow to (−60, 85) from the joy counter at x 573, with y
        // flipped.
        Hud.OnScenarioEvent(new ScenarioManager.ScenarioEvent { Target = new ScenarioManager.ScenarioAnimationTarget.HUD { Target = "joy" }, AnimType = TutorialAnimationType.none });
        Vector2 joy = UnityHost.Objects().Select(o => o.GetComponent<TextMesh>()).First(t => t != null && t.transform.position.x == 573f).transform.position;
        Vector2 arrow = GameObject.Find("tuto1_arrow_on_top_up_right").transform.position;
        Assert.Equal(joy + new Vector2(-60, 85), new Vector2(arrow.x, -arrow.y));

        // One second into the won-with-gold animation, the amber icon has grown to 1.5 and faded
        // out.
        Hud.StartWonWithGoldAnimation();
        UnityHost.RunSeconds(1f);
        Assert.Equal(new Vector3(1.5f, 1.5f, 1f), GameObject.Find("icon_amber").transform.localScale);
        Assert.Equal(0f, GameObject.Find("icon_amber").GetComponent<MeshFilter>().mesh.colors[0].a);
    }

    [Fact]
    public void MenuGoesBackToTheMenu()
    {
        TutorialTests.StartLevel(5);
        TutorialTests.ClickOn(MenuButton.gameObject);
        // The menu scene loads over several frames, so the test waits for its MenuManager to
        // appear.
        Assert.True(UnityHost.RunUntil(() => GameObject.Find("MenuManager") != null, 10));
        Assert.Equal("Menu", Application.loadedLevelName);
    }
}
