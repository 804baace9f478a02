/*
 * Drives the menu from boot through the host. StartMenu loads the first scene, waits for the
 * locale and runs the after-boot step. Buttons are then clicked by projecting their collider
 * centres through the first camera into queued screen clicks, followed by running frames. The
 * tests cover name entry, profiles, the continue question, settings and coupons, credits, the rate
 * screen and corner buttons, store purchases through the recorded plugin bindings, and episodes.
 * Saved results are checked by restarting the host and reinitialising save data. The base class
 * supplies the server used for coupons and the newsletter.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : PlayerStartTests
{
    public MenuTests()
    {
        // The binding recorders are static and outlive a test, so they are emptied here. Otherwise
        // calls or a pending alert or prompt from one test could satisfy another test's
        // assertions.
        EtceteraWrapper.Calls.Clear();
        EtceteraWrapper.Alert = null;
        EtceteraWrapper.Prompt = null;
        FlurryLibBinding.Events.Clear();
        GameCenterBinding.Calls.Clear();
        IABAndroid.Calls.Clear();
        StoreKitBinding.SavedTransactions.Clear();
    }

    /// <summary>Boots as the start does and opens the menu.</summary>
    private static void StartMenu()
    {
        Application.LoadLevel(PlayerScenes.First);
        // Menu labels are localized, so nothing is clicked before the locale is loaded. 100 is the
        // RunUntil limit.
        Assert.True(UnityHost.RunUntil(LocalizationManager.IsLocaleInitialized, 100));
        PlayerScenes.AfterBoot();
        // Three frames let the menu build its first page before callers look for buttons.
        UnityHost.RunFrames(3);
    }

    /// <summary>Boots with a saved profile named Ann, so the menu opens on the main menu.</summary>
    private static void StartMenuWithProfile()
    {
        StartMenu();
        // A fresh start asks for a name. Two frames let the name field take the queued text, and
        // OK then creates the profile and opens the main menu.
        Input.QueueText("Ann");
        UnityHost.RunFrames(2);
        Click("OK");
    }

    private static string Title
    {
        get { return GameObject.Find("Title").GetComponent<TextLabel>().Text; }
    }

    private static Button[] Buttons()
    {
        // Only active objects count, so buttons on hidden pages are never matched. Order follows
        // UnityHost.Objects(), which is what First and index-based lookups rely on.
        return UnityHost.Objects().Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Button>()).Where(b => b != null).ToArray();
    }

    /// <summary>Clicks the middle of a collider through the menu's camera, then runs the frames the menu needs.</summary>
    private static void ClickAt(Component target, int frames = 6)
    {
        BoxCollider box = target.GetComponent<BoxCollider>();
        // The box centre is taken to world space with TransformPoint, then to screen space with
        // the first camera, so the click lands where the menu's own raycast expects it.
        Vector3 screen = Camera.allCameras[0].WorldToScreenPoint(box.transform.TransformPoint(box.center));
        Input.QueueClick(screen.x, screen.y);
        // The default of 6 frames covers the menu's page transition. ClickToStore passes 0 to
        // inspect the state frame by frame.
        UnityHost.RunFrames(frames);
    }

    private static void Click(string label)
    {
        // First throws if no active button carries the label, which fails the test at the click.
        ClickAt(Buttons().First(b => b.textLabel.Text == label));
    }

    private static void Key(KeyCode key)
    {
        Input.QueueKey(key);
        UnityHost.RunFrames(3);
    }

    private static string[] Texts(string objectName)
    {
        // Collects the text of active text meshes whose root object has the given name, so one
        // screen's texts can be read apart from the rest.
        return UnityHost.Objects().Where(o => o.activeInHierarchy && o.transform.root.name == objectName && o.GetComponent<TextMesh>() != null)
            .Select(o => o.GetComponent<TextMesh>().text).ToArray();
    }

    [Fact]
    public void FirstStartBuildsTheBackdropSendsThePreDownloadMetricOnceAndAsksForAName()
    {
        // With the pre-download flag already set, the first start sets HasSentMetric to 1. The
        // backdrop then holds exactly one of the three bodies.
        PlayerPrefs.SetInt("GooglePlay.HasPreDownloaded", 1);
        StartMenu();
        Assert.NotNull(GameObject.Find("BackgroundScene3D"));
        Assert.NotNull(GameObject.Find("animal_skin"));
        Assert.Single(new[] { "senmout_body", "hattie_body", "hapou_body" }, n => GameObject.Find(n) != null);
        Assert.Equal(1, PlayerPrefs.GetInt("GooglePlay.HasSentMetric", 0));
        Assert.Equal("PROFILES", Title);
        Assert.Equal(new[] { "What is your name?" }, Texts("ENTER_NAME_QUESTION"));
        Assert.Equal(new[] { "Player1" }, Texts("Name"));
        Assert.Null(GameObject.Find("Facebook_Button(Clone)"));
    }

    [Fact]
    public void NameEntryKeepsLettersAndDigitsRefusesBadNamesAndCreatesTheProfile()
    {
        StartMenu();
        Button ok = Buttons().First(b => b.textLabel.Text == "OK");
        // Only letters and digits are kept: "Bob_12!" becomes "Bob12". "Bob123456" is refused and
        // the name stays "Bob12". "!" filters down to nothing and shows the empty-name error.
        Input.QueueText("Bob_12!");
        UnityHost.RunFrames(2);
        Assert.Equal(new[] { "Bob12" }, Texts("Name"));
        Input.QueueText("Bob123456");
        UnityHost.RunFrames(2);
        Assert.Equal(new[] { "Bob12" }, Texts("Name"));
        Input.QueueText("!");
        UnityHost.RunFrames(2);
        Assert.Equal(new[] { "Please enter a name." }, Texts("Error"));
        // The OK reference was taken before typing. Clicking it while the name is empty leaves the
        // PROFILES page in place.
        ClickAt(ok);
        Assert.Equal("PROFILES", Title);

        Input.QueueText("Bob");
        UnityHost.RunFrames(2);
        Click("OK");
        Assert.Equal("MAIN MENU", Title);
        Assert.Equal(new[] { "Profile: Bob (0%)" }, Texts("ProfileLabel"));
        // Restarting the host and reading save data again shows the profile was written to saved
        // prefs, not only held in memory.
        UnityHost.Restart();
        SaveGames.Init();
        Assert.Equal("Bob", SaveGameGlobals.Instance.CurrentProfile.ProfileName);
    }

    [Fact]
    public void NameEntryRefusesAnotherProfilesNameAndBackUndoesIt()
    {
        StartMenuWithProfile();
        Click("Change profile");
        // A button labelled "----------" is an empty profile slot. The taken-name check ignores
        // case, so "ANN" collides with "Ann".
        ClickAt(Buttons().First(b => b.textLabel.Text == "----------"));
        Input.QueueText("ANN");
        UnityHost.RunFrames(2);
        Assert.Equal(new[] { "This name is already taken." }, Texts("Error"));
        Click("Back to menu");
        Assert.Equal("PROFILES", Title);
        // Leaving the name entry discards the new slot: the current profile is unchanged and key 0
        // is still the only profile.
        Assert.Equal("Ann", SaveGameGlobals.Instance.CurrentProfile.ProfileName);
        Assert.Equal(new[] { 0 }, SaveGameGlobals.Instance.Profiles.Keys.ToArray());

        // Escape undoes it as Back does.
        ClickAt(Buttons().First(b => b.textLabel.Text == "----------"));
        Key(KeyCode.Escape);
        Assert.Equal("PROFILES", Title);
        Assert.Equal("Ann", SaveGameGlobals.Instance.CurrentProfile.ProfileName);
        Assert.Equal(new[] { 0 }, SaveGameGlobals.Instance.Profiles.Keys.ToArray());
    }

    [Fact]
    public void MainMenuPlaysQuitsOnEscapeAndSignsInOnlyWhenAsked()
    {
        StartMenuWithProfile();
        // Sign-in is not requested at start. It happens only once PlayerWantsGameCenter is 1 and
        // the main menu is reached again, here on the way back from Settings.
        Assert.DoesNotContain("authenticateLocalPlayer", GameCenterBinding.Calls);
        Key(KeyCode.Escape);
        // Escape on the main menu opens the quit modal, whose first text is the question. No
        // removes the modal.
        Assert.Equal(new[] { "Do you really want to quit?" }, Texts("ModalScreen").Take(1));
        Click("No");
        Assert.Null(GameObject.Find("ModalScreen"));

        SaveGameGlobals.Instance.PlayerWantsGameCenter = 1;
        Click("Settings");
        Click("Back to menu");
        Assert.Contains("authenticateLocalPlayer", GameCenterBinding.Calls);

        Click("Play");
        Assert.Contains(UnityHost.Logs, l => l.Value == "(stand-in) loading scene EpisodeInit");
    }

    [Fact]
    public void ContinueQuestionLoadsTheSavedLevelOrGoesOn()
    {
        StartMenuWithProfile();
        // These three values make a valid resume at level 5, so Play asks the continue question
        // first. The question's text has two lines.
        SaveGameGlobals.Instance.CurrentProfile.GameSaved = "Level";
        SaveGameGlobals.Instance.CurrentProfile.IsValidResume = true;
        SaveGameGlobals.Instance.CurrentProfile.GameStateLevelToLoad = 5;
        Click("Play");
        Assert.Equal("Continue", Title);
        Assert.Equal(new[] { "Continue your game", "at level 5?" }, Texts("CONTINUE_QUESTION")[0].Split('\n'));
        Click("No");
        Assert.Contains(UnityHost.Logs, l => l.Value == "(stand-in) loading scene EpisodeInit");

        // The Menu scene is loaded again so the Yes path can be tried from a fresh menu.
        Application.LoadLevel("Menu");
        UnityHost.RunFrames(3);
        Click("Play");
        Click("Yes");
        Assert.Equal("Loading", Application.loadedLevelName);
        Assert.True(UnityHost.RunUntil(() => UnityHost.Logs.Any(l => l.Value == "(stand-in) loading scene LevelLoader (additive)"), 300));
        // Yes goes through the Loading scene, which adds LevelLoader and hands it level 5 with the
        // continue flag set.
        Assert.Equal(5, LoadLevelHelper.ParamObject.mLevelToLoad);
        Assert.True(LoadLevelHelper.ParamObject.mContinueGame);
    }

    [Fact]
    public void ProfilesAreSelectedAndDeletedButNeverTheCurrentOne()
    {
        StartMenuWithProfile();
        Click("Change profile");
        // Without the unlock-all option, the profile page shows only slots and delete buttons.
        Assert.DoesNotContain(Buttons(), b => b.textLabel.Text == "Unlock all");
        ClickAt(Buttons().First(b => b.textLabel.Text == "----------"));
        Input.QueueText("Bob");
        UnityHost.RunFrames(2);
        Click("OK");
        Click("Change profile");
        Button[] deletes = Buttons().Where(b => b.NormalButtonSprite.Name == "button_main_delete_normal").ToArray();
        // Delete buttons follow slot order, so index 1 belongs to Bob, the current profile after
        // creation, and is refused. The first delete then removes Ann after Yes, leaving key 1
        // only.
        ClickAt(deletes[1]);
        Assert.Equal(new[] { "The current profile\ncannot be deleted." }, Texts("CANNOT_DELETE_PROFILE"));
        Click("OK");
        ClickAt(Buttons().First(b => b.NormalButtonSprite.Name == "button_main_delete_normal"));
        Assert.Equal("Delete the profile\n\"Ann\"?", Texts("DELETE_QUESTION")[0]);
        Click("Yes");
        Assert.Equal(new[] { 1 }, SaveGameGlobals.Instance.Profiles.Keys.ToArray());

        Click("Bob - 0%");
        Assert.Equal("MAIN MENU", Title);
        // Selecting Bob's slot label, "name - progress%", makes profile 1 current and returns to
        // the main menu.
        Assert.Equal(1, SaveGames.GetCurrentProfile());
    }

    [Fact]
    public void CorruptedSavesAreSavedAgainAndTheirProfilesNamed()
    {
        StartMenuWithProfile();
        UnityHost.Restart();
        // The restart clears the server registration, so it is registered again before the next
        // boot.
        PlayerScenes.Register(server.Url);
        // Invalid JSON in the first profile's saved entry makes that save read as corrupted at the
        // next boot.
        PlayerPrefs.SetString("Ann/Profile", "{broken");
        StartMenu();
        Assert.Equal("DAMAGED SAVE", Title);
        Assert.EndsWith("\n\n\"Ann\"", Texts("SAVE_ERROR_PROFILE")[0]);
        // Return accepts the damaged-save notice. The profile is then saved again, so after
        // another restart it is no longer marked corrupted.
        Key(KeyCode.Return);
        Assert.Equal("MAIN MENU", Title);
        UnityHost.Restart();
        SaveGames.Init();
        Assert.False(SaveGameGlobals.Instance.CurrentProfile.IsCorrupted);
    }

    [Fact]
    public void SettingsChangeTheVolumesAndRedeemCoupons()
    {
        // The server knows this code with flag 1. The player enters it in lower case and it is
        // still accepted.
        server.Coupons["CAVEMAN_FULLGAME"] = 1;
        StartMenuWithProfile();
        Click("Settings");
        Assert.DoesNotContain(Buttons(), b => b.textLabel.Text == "Languages");
        // The music volume button is found by its height on screen, -302, because its label is a
        // number rather than a name.
        Button music = Buttons().First(b => b.transform.position.y == -302f);
        Click("-");
        Assert.Equal("9", music.textLabel.Text);
        // The version string is drawn as a GUI label, not as a text mesh.
        Assert.Contains(GUI.Labels, l => l.Value == "v1.0.0.1 (1.0)");

        Click("Coupon");
        EtceteraWrapper.AnswerPrompt("nope");
        Assert.True(UnityHost.RunUntil(() => EtceteraWrapper.Alert != null, 200));
        Assert.Equal("This coupon is not valid.", EtceteraWrapper.Alert[1]);
        EtceteraWrapper.AnswerAlert();
        Click("Coupon");
        EtceteraWrapper.AnswerPrompt("caveman_fullgame");
        Assert.True(UnityHost.RunUntil(() => EtceteraWrapper.Alert != null, 200));
        // An accepted code sets DLCPurchased[0]. An unknown code shows the invalid-coupon alert,
        // which must be answered before the next prompt.
        Assert.Equal(1, SaveGameGlobals.Instance.DLCPurchased[0]);

        Click("Back to menu");
        UnityHost.Restart();
        SaveGames.Init();
        // The volume of 9 set before leaving Settings is read back after a restart.
        Assert.Equal(9, SaveGameGlobals.Instance.MusicVolume);
    }

    [Fact]
    public void CreditsScrollTheCreditsAndTheVersionAndGoBackToExtras()
    {
        StartMenuWithProfile();
        Click("Extras");
        Click("Credits");
        // The assertion passes only when the credits music "chap1" is playing and the title reads
        // CREDITS.
        Assert.Equal("CREDITS", AudioManager.current_BGM == "chap1" ? Title : null);
        UnityHost.RunSeconds(3f);
        GameObject first = GameObject.Find("Credit");
        Assert.Equal(new[] { "Programming" }, first.GetComponentsInChildren<TextMesh>().Select(t => t.text));
        // After three seconds the first credit group holds only "Programming", at a height between
        // -400 and -350.
        Assert.InRange(first.GetComponentInChildren<TextMesh>().transform.position.y, -400f, -350f);
        // The version line comes at the end of the credits, so up to 1000 RunUntil steps are
        // allowed for it to appear.
        Assert.True(UnityHost.RunUntil(() => Texts("Credit").Contains("v1.0.0.1 (1.0)"), 1000));
        Click("Back to menu");
        Assert.Equal("EXTRAS", Title);
        // Going back to Extras removes every credit object.
        Assert.Empty(Texts("Credit"));
        Click("Back to menu");
        Assert.Equal("MAIN MENU", Title);
    }

    [Fact]
    public void RateScreenOpensTheStoreOnceAndTheCornerButtonsOpenTheirPages()
    {
        StartMenuWithProfile();
        // The "pub_pr2" sprite marks the rate button. The rate screen hides the profile label and
        // the Facebook button.
        ClickAt(Buttons().First(b => b.NormalButtonSprite.Name == "pub_pr2"));
        Assert.False(GameObject.Find("ProfileLabel").GetComponentInChildren<Renderer>().enabled);
        Assert.Null(GameObject.Find("Facebook_Button(Clone)"));
        Click("Rate now");
        Assert.Contains("OpenURL market://details?id=com.standin.game", UnityHost.Recorded);
        Assert.Equal("MAIN MENU", Title);
        // Rate now opens the store page, returns to the main menu and sets HasRatedGame to 1.
        Assert.Equal(1, SaveGameGlobals.Instance.HasRatedGame);

        ClickAt(GameObject.Find("Facebook_Button(Clone)").transform);
        Assert.Contains("showWebView https://www.facebook.com/", EtceteraWrapper.Calls);
        ClickAt(GameObject.Find("Newsletter_Button(Clone)").transform);
        EtceteraWrapper.AnswerPrompt("a@b.example");
        // The newsletter prompt's answer is sent to the server once, and the client then reports
        // itself subscribed.
        Assert.True(UnityHost.RunUntil(() => server.ReceivedOf("newsletter").Count == 1, 200));
        Assert.True(Newsletter.Instance.IsSubscribed());

        UnityHost.Restart();
        PlayerScenes.Register(server.Url);
        StartMenu();
        // Once HasRatedGame is set, the rate button is not offered after a restart.
        Assert.DoesNotContain(Buttons(), b => b.NormalButtonSprite.Name == "pub_pr2");
    }

    [Fact]
    public void NativeCallsReachTheMenu()
    {
        StartMenuWithProfile();
        MenuManager menu = GameObject.Find("MenuManager").GetComponent<MenuManager>();
        // Hiding the corner buttons and then sending InvalidateButtons with an empty string brings
        // them back. The iSplash_btn_sent event is recorded with Status 1.
        menu.SetLORVOZAButtonsVisible(false);
        Assert.Null(GameObject.Find("Newsletter_Button(Clone)"));
        GameObject.Find("MenuManager").SendMessage("InvalidateButtons", string.Empty);
        UnityHost.RunFrames(2);
        Assert.NotNull(GameObject.Find("Newsletter_Button(Clone)"));
        Assert.Equal(1, FlurryLibBinding.Events.Single(e => e.Key == "iSplash_btn_sent").Value["Status"]);

        // The forced cat eye animation shows an enabled cat_anim renderer after one frame.
        menu.ForceCatEyeAnim();
        UnityHost.RunFrame();
        Assert.NotNull(UnityHost.Objects().FirstOrDefault(o => o.name == "cat_anim" && o.GetComponent<Renderer>().enabled));

        // A mail composer that finishes with "Sent" records the TellFriend_sent event.
        EtceteraManager.FinishMailComposer("Sent");
        Assert.Contains(FlurryLibBinding.Events, e => e.Key == "TellFriend_sent");
    }

    /// <summary>Clicks the button and stops on the frame the click reaches the store, before its answer.</summary>
    private static void ClickToStore(string label)
    {
        // The store call count is noted before the click, and then one frame at a time is run, up
        // to five, until a new call appears. This way the test sees the screen while the request
        // is still unanswered.
        int calls = IABAndroid.Calls.Count;
        ClickAt(Buttons().First(b => b.textLabel.Text == label), 0);
        Assert.True(UnityHost.RunUntil(() => IABAndroid.Calls.Count > calls, 5));
    }

    /// <summary>Makes the current profile one that has completed 8 levels: the demo is over.</summary>
    private static void CompleteEightLevels()
    {
        ProgressManager.SetCurrentEpisode("game.episode.default");
        // A highest completed level of 8 in the default episode is what ends the demo.
        SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.HighestLevelCompleted = 8;
    }

    [Fact]
    public void MenuStartRestoresTheSavedStoreTransactions()
    {
        // Stored store transactions are replayed at menu start. The full game product sets
        // DLCPurchased[1], the unknown product changes nothing, and the result survives a restart.
        StoreKitBinding.SavedTransactions.Add(new StoreKitTransaction { productIdentifier = "game.episode.fullgame" });
        StoreKitBinding.SavedTransactions.Add(new StoreKitTransaction { productIdentifier = "other.product" });
        StartMenu();
        Assert.Equal(new[] { 0, 1 }, SaveGameGlobals.Instance.DLCPurchased);
        UnityHost.Restart();
        SaveGames.Init();
        Assert.Equal(new[] { 0, 1 }, SaveGameGlobals.Instance.DLCPurchased);
    }

    [Fact]
    public void MainMenuBuyFailsUnpaidAndAStoreSuccessThanksAndUnlocks()
    {
        StartMenuWithProfile();
        Click("BUY");
        // BUY on the main menu asks the store for the default episode. This host reports billing
        // as unavailable, so a failure alert appears and nothing is unlocked.
        Assert.Equal(new[] { "purchaseProduct game.episode.default" }, IABAndroid.Calls);
        Assert.Equal(new[] { "Purchase failed", "Billing is not available on this device.", "OK" }, EtceteraWrapper.Alert);
        Assert.Equal(0, SaveGameGlobals.Instance.DLCPurchased[0]);

        ClickToStore("BUY");
        // A success message sent to the store manager while the request is pending shows the
        // thank-you text. The unlock of DLCPurchased[0] is saved.
        GameObject.Find("IABAndroidManager").SendMessage("purchaseSucceeded", "game.episode.default");
        UnityHost.RunFrames(3);
        Assert.StartsWith("Thank you for", Texts("Text")[0]);
        Click("Continue");
        Assert.Equal("MAIN MENU", Title);
        UnityHost.Restart();
        SaveGames.Init();
        Assert.Equal(1, SaveGameGlobals.Instance.DLCPurchased[0]);
    }

    [Fact]
    public void PlayAfterTheDemoOpensThePurchaseScreen()
    {
        StartMenuWithProfile();
        CompleteEightLevels();
        Click("Play");
        Assert.Equal(new[] { "Full game" }, Texts("TitleRating"));
        Assert.False(GameObject.Find("ProfileLabel").GetComponentInChildren<Renderer>().enabled);
        // Play after the demo opens the purchase screen, hides the profile label and marks
        // WentToPurchaseScreen.
        Assert.True(SaveGameGlobals.Instance.CurrentProfile.WentToPurchaseScreen);
        Button[] others = { Buttons().First(b => b.textLabel.Text == "Already bought"), Buttons().First(b => b.textLabel.Text == "Main menu") };

        ClickToStore("BUY");
        // While the store request is pending, the other buttons show their disabled sprite. They
        // get their normal sprite back once the failure alert appears.
        Assert.All(others, b => Assert.Equal("button_main_big_disable", VisibleSprite(b)));
        UnityHost.RunFrames(2);
        Assert.Equal("Purchase failed", EtceteraWrapper.Alert[0]);
        Assert.All(others, b => Assert.Equal("button_main_big_normal", VisibleSprite(b)));

        Click("Already bought");
        Assert.Equal("Restore failed", EtceteraWrapper.Alert[0]);
        Assert.Null(EtceteraWrapper.ActivityView);
        EtceteraWrapper.Alert = null;
        // A failed restore shows one alert and no activity view. Sixteen more seconds bring no
        // further alert.
        UnityHost.RunSeconds(16f);
        Assert.Null(EtceteraWrapper.Alert);
        Click("Main menu");
        Assert.Equal("MAIN MENU", Title);

        SaveGameGlobals.Instance.CurrentProfile.GameSaved = "Level";
        SaveGameGlobals.Instance.CurrentProfile.IsValidResume = true;
        Click("Play");
        // With a valid resume saved, choosing the demo from the purchase screen leads to the
        // continue question.
        Click("Play the demo");
        Assert.Equal("Continue", Title);
    }

    private static string VisibleSprite(Button button)
    {
        // The enabled mesh renderer that is not text names the button's current sprite state.
        // Single throws unless exactly one renderer is shown.
        return button.gameObject.GetComponentsInChildren<MeshRenderer>().Single(r => r.enabled && r.GetComponent<TextMesh>() == null).gameObject.name;
    }

    [Fact]
    public void EpisodesScreenOpensOwnedEpisodesAndOffersTheOthers()
    {
        StartMenuWithProfile();
        // With isFreemium at 0, Play opens the episodes page instead of the game.
        SaveGameGlobals.Instance.isFreemium = 0;
        Click("Play");
        Assert.Equal("EPISODES", Title);
        Assert.Contains(Buttons(), b => b.textLabel.Text == "The first episode\n0%");
        // An episode that is not owned opens the purchase screen with its unlock text. Main menu
        // returns to the episodes page, and an owned episode starts EpisodeInit.
        Click("The full game");
        Assert.Equal(new[] { "Full game" }, Texts("TitleRating"));
        Assert.Contains(Texts("Text"), t => t.StartsWith("Unlock this episode"));
        Click("Main menu");
        Assert.Equal("EPISODES", Title);
        Click("The first episode\n0%");
        Assert.Contains(UnityHost.Logs, l => l.Value == "(stand-in) loading scene EpisodeInit");
    }
}
