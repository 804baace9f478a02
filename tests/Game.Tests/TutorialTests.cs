/*
 * Tests that drive a level's opening scenario (the paged tutorial dialog) through the simulated
 * Unity host, only by queued clicks and advanced frames or seconds. StartLevel brings a level up
 * as a player would. The helpers then read the displayed text, compare it with the localized
 * pages, and check which buttons accept clicks. Every queued click is followed by frames, because
 * its effect shows up only once the host has run a frame or more.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class TutorialTests : PlayerStartTests
{
    public TutorialTests()
    {
        // xUnit builds a new instance for each test, so every test starts from a freshly booted
        // game.
        Boot();
    }

    /// <summary>Loads the level through the loading screen and starts it with a click, as the player does.</summary>
    internal static void StartLevel(int level)
    {
        LoadLevelHelper.ParamObject.mLevelToLoad = level;
        LoadLevelHelper.LoadLevel(PlayerScenes.Level, new List<LoadingScreenWaitableObject>(), true);
        // Polls until the level's starter object exists and fails the test if it has not appeared
        // within the host's limit of 400.
        Assert.True(UnityHost.RunUntil(() => GameObject.Find("LevelStarter") != null, 400));
        // One frame runs before the click at 512,384 is queued, and one more runs after it so the
        // click is handled before the caller continues.
        UnityHost.RunFrame();
        Input.QueueClick(512, 384);
        UnityHost.RunFrame();
    }

    /// <summary>Clicks the middle of a button through the level's camera.</summary>
    internal static void ClickOn(GameObject button)
    {
        BoxCollider box = button.GetComponent<BoxCollider>();
        // The collider's centre is taken to world space and then to the screen through the level's
        // camera, so the click lands on the button wherever it has been placed or scaled.
        Vector3 screen = GameObject.Find("AutoAdjustingCamera").camera.WorldToScreenPoint(box.transform.TransformPoint(box.center));
        Input.QueueClick(screen.x, screen.y);
    }

    private static string Text
    {
        // The display wraps long text with newlines (page 1 spans 3 lines), so they are turned
        // into spaces before it is compared with the localized page.
        get { return GameObject.Find("ScenarioDisplay").GetComponent<TextMesh>().text.Replace("\n", " "); }
    }

    private static string Page(int page)
    {
        return LocalizationManager.GetLocalizedText("TUTO_1_" + page).str;
    }

    private static bool Shown(string button)
    {
        GameObject go = GameObject.Find(button);
        // A button that exists but has its collider disabled counts as hidden, which is how the
        // buttons look while the panel is still fading in.
        return go != null && go.GetComponent<BoxCollider>().enabled;
    }

    private static void ClickOutside()
    {
        // The point 900,100 hits none of the dialog's buttons, and two frames are run because a
        // page turn shows up one frame after the click.
        Input.QueueClick(900, 100);
        UnityHost.RunFrames(2);
    }

    [Fact]
    public void ALevelWithAScenarioShowsItsFirstPageFadingInThenContinueAndSkip()
    {
        StartLevel(1);
        Assert.True(ScenarioManager.ScenarioDisplayed);
        Assert.Equal(Page(1), Text);
        TextMesh text = GameObject.Find("ScenarioDisplay").GetComponent<TextMesh>();
        Assert.Equal(3, text.text.Split('\n').Length);
        Assert.Equal(0.28f, text.transform.localScale.x, 3);
        // The middle panel's height is the text's height plus 37, rounded up to a whole number.
        Assert.Equal(Mathf.CeilToInt(text.renderer.bounds.size.y + 37), GameObject.Find("tuto2_middle").renderer.bounds.size.y);
        Assert.NotNull(GameObject.Find("tuto2_top_hattie"));
        Assert.False(Shown("ScenarioDisplay_continue"));
        Assert.False(Shown("ScenarioDisplay_skip"));
        Assert.False(ScenarioManager.ScenarioCanContinue);

        // The fade-in is about half done at 0.4 s and complete by 0.9 s, and only then are the
        // continue and skip buttons enabled.
        UnityHost.RunSeconds(0.4f);
        Assert.InRange(GameObject.Find("tuto2_middle").GetComponent<MeshFilter>().mesh.colors[0].a, 0.3f, 0.7f);
        UnityHost.RunSeconds(0.5f);
        Assert.Equal(1f, GameObject.Find("tuto2_middle").GetComponent<MeshFilter>().mesh.colors[0].a);
        Assert.True(Shown("ScenarioDisplay_continue"));
        Assert.True(Shown("ScenarioDisplay_skip"));
        Assert.Equal("Tap to continue", GameObject.Find("ScenarioDisplay_continue").GetComponent<Button>().textLabel.Text);
        Assert.Equal("Skip", GameObject.Find("ScenarioDisplay_skip").GetComponent<Button>().textLabel.Text);
        Assert.True(ScenarioManager.ScenarioCanContinue);
    }

    [Fact]
    public void AClickGoesToTheNextPageOneFrameLaterUnlessAnActionWasTriggeredAndTheLastPageCloses()
    {
        StartLevel(1);
        UnityHost.RunSeconds(1f);
        Input.QueueClick(900, 100);
        // In the frame after the click the old page is still shown, and the next page appears one
        // frame later.
        UnityHost.RunFrame();
        Assert.Equal(Page(1), Text);
        UnityHost.RunFrame();
        Assert.Equal(Page(2), Text);

        // A new character: the new portrait fades in over the old one, which goes once it is done.
        Assert.NotNull(GameObject.Find("tuto2_top_hattie"));
        Assert.NotNull(GameObject.Find("tuto2_top_senmout"));
        // While the new portrait is fading in, the continue button stays disabled and a click
        // leaves the page unchanged.
        Assert.False(Shown("ScenarioDisplay_continue"));
        ClickOutside();
        Assert.Equal(Page(2), Text);
        UnityHost.RunSeconds(1f);
        Assert.Null(GameObject.Find("tuto2_top_hattie"));
        Assert.Equal(1f, GameObject.Find("tuto2_top_senmout").GetComponent<MeshFilter>().mesh.colors[0].a);

        Input.QueueClick(900, 100);
        UnityHost.RunFrame();
        // A trigger that arrives between the click and the page turn cancels the turn, so the text
        // stays on page 2.
        ScenarioManager.SendTrigger(new ScenarioManager.ScenarioTrigger.ObstacleRemoved("c1_rock_a"));
        UnityHost.RunFrames(2);
        Assert.Equal(Page(2), Text);

        // The same character: the text changes at once, and the page can be continued.
        ClickOn(GameObject.Find("ScenarioDisplay_continue"));
        UnityHost.RunFrames(2);
        Assert.Equal(Page(3), Text);
        // Pages 3 and 4 keep the same character, so no fade blocks the click and it turns the page
        // at once.
        ClickOutside();
        Assert.Equal(Page(4), Text);
        UnityHost.RunSeconds(1f);
        ClickOutside();
        Assert.False(ScenarioManager.ScenarioDisplayed);
        // Reading to the end of the last page hides the text, destroys the panel and both buttons,
        // and leaves the skipping flag off.
        Assert.Equal(0f, GameObject.Find("ScenarioDisplay").renderer.material.color.a);
        foreach (string name in new[] { "tuto2_top_hattie", "tuto2_middle", "tuto2_bottom", "ScenarioDisplay_continue", "ScenarioDisplay_skip" })
        {
            Assert.Null(GameObject.Find(name));
        }
        Assert.False(ScenarioManager.IsSkipping);
    }

    [Fact]
    public void SkipEndsTheScenarioAndNoClickContinuesWhileThePauseIsOn()
    {
        StartLevel(1);
        UnityHost.RunSeconds(1f);
        // With the pause on, neither a click outside nor a click on continue turns the page.
        PauseManager.Instance().ActivatePause(true);
        ClickOutside();
        ClickOn(GameObject.Find("ScenarioDisplay_continue"));
        UnityHost.RunFrames(2);
        Assert.Equal(Page(1), Text);

        PauseManager.Instance().DeactivatePause();
        ClickOn(GameObject.Find("ScenarioDisplay_skip"));
        UnityHost.RunFrames(2);
        Assert.False(ScenarioManager.ScenarioDisplayed);
        // Skip closes the scenario and sets the skipping flag, and a later click does not bring
        // the panel back.
        Assert.True(ScenarioManager.IsSkipping);
        Assert.Null(GameObject.Find("tuto2_middle"));
        ClickOutside();
        Assert.Null(GameObject.Find("tuto2_middle"));
    }

    [Fact]
    public void APageShowsItsDialogArrowBesideThePortraitUntilTheNextPage()
    {
        StartLevel(1);
        UnityHost.RunSeconds(1f);
        ClickOutside();
        Vector2 portrait = GameObject.Find("tuto2_top_hattie").transform.position;
        // On page 2 the arrow sits 428 units right of the portrait and 126 units below it.
        Assert.Equal(portrait + new Vector2(128 + 300, -96 - 30), (Vector2)GameObject.Find("tuto1_arrow_down").transform.position);
        UnityHost.RunSeconds(1f);
        ClickOutside();
        Assert.Equal(Page(3), Text);
        // Turning to page 3 destroys the arrow.
        Assert.Null(GameObject.Find("tuto1_arrow_down"));
    }
}
