/*
 * Runs the menu scene as a state machine: MenuManager holds one State at a time and forwards
 * Unity's Update, OnGUI and raycast hits to it. ChangeState calls LeaveState on the old state
 * before EnterState on the new one. Each nested state builds its buttons and labels through
 * MenuManager's factory methods on entry, frees them on exit, and picks the next state from its
 * click handlers or the Escape key. Start chooses the first state from the load parameters or the
 * save data and, except for the two purchase-detail cases, wraps it in a state that waits for the
 * intro animation to end. The states share the title label, the profile label, the corner rate,
 * newsletter and Facebook buttons, and the save globals that the profile, purchase and settings
 * screens read and write.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The nested state classes reach this class's private factories, ChangeState and fields through
/// the MenuManager argument they are given. A state that needs the manager outside those calls, in
/// a click handler or coroutine, keeps it in its own mm field set on entry.
/// </summary>
public class MenuManager : MonoBehaviour
{
    /// <summary>
    /// Placeholder held in mCurrentState until Start's first ChangeState, which calls its empty
    /// LeaveState. Per-frame Update and OnGUI calls made before then reach these empty methods
    /// rather than a null state.
    /// </summary>
    private class StateNull : State
    {
        public StateNull()
        {
        }

        public void EnterState(MenuManager eh)
        {
            // An empty key also switches the title label off localization (see SetTitle), so the
            // title shows blank.
            eh.SetTitle(string.Empty);
        }

        public void Update(MenuManager eh)
        {
        }

        public void OnGui(MenuManager eh)
        {
        }

        public void OnHitByRayCast(MenuManager eh)
        {
        }

        public void LeaveState(MenuManager eh)
        {
        }
    }

    /// <summary>
    /// Holds back the real first state until the GUI manager reports the end of the intro
    /// animation. Start hands EndOfAnim to the GUI manager as its endOfAnimation callback, so the
    /// switch happens from that callback and not from a click.
    /// </summary>
    private class WaitForEndOfAnim : State
    {
        /// <summary>
        /// Kept from EnterState because EndOfAnim receives no manager argument; EndOfAnim therefore
        /// needs EnterState to have run first.
        /// </summary>
        private MenuManager mm;

        private State nextState;

        public WaitForEndOfAnim(State nextState)
        {
            // The target state is built in Start but not entered until EndOfAnim, so its
            // EnterState runs only after the animation.
            this.nextState = nextState;
        }

        public void EnterState(MenuManager mm)
        {
            this.mm = mm;
            // The corner buttons stay hidden while the intro plays; LeaveState shows them again
            // just before the target state's EnterState runs.
            mm.SetLORVOZAButtonsVisible(false);
        }

        public void Update(MenuManager mm)
        {
        }

        public void OnGui(MenuManager eh)
        {
        }

        public void OnHitByRayCast(MenuManager eh)
        {
        }

        public void LeaveState(MenuManager mm)
        {
            mm.SetLORVOZAButtonsVisible(true);
        }

        public void EndOfAnim()
        {
            // ChangeState runs this object's LeaveState, which restores the corner buttons, and
            // then enters nextState.
            mm.ChangeState(nextState);
        }
    }

    /// <summary>
    /// Contract for every menu screen. EnterState must create all the objects the screen owns and
    /// LeaveState must free them, because ChangeState always pairs them and a new screen is usually
    /// built on the same spots. Update runs each frame from MenuManager.Update, OnGui from OnGUI
    /// and OnHitByRayCast from MenuManager's raycast handler, each with the manager passed in.
    /// </summary>
    public interface State
    {
        void EnterState(MenuManager eh);

        void Update(MenuManager eh);

        void OnGui(MenuManager eh);

        void OnHitByRayCast(MenuManager eh);

        void LeaveState(MenuManager eh);
    }

    /// <summary>
    /// Lists the supported languages among English, French, German, Spanish and Italian as buttons,
    /// one per row. A choice is applied and saved at once and the screen is rebuilt so its title
    /// and labels redraw in the new language.
    /// </summary>
    private class Language : State
    {
        private GameObject backButton;

        private MenuManager mm;

        /// <summary>
        /// Filled in EnterState in row order; LeaveState destroys each entry. Every visit uses a
        /// new Language instance, so the list starts empty.
        /// </summary>
        private List<GameObject> languageButtons = new List<GameObject>();

        public Language()
        {
        }

        /// <summary>
        /// Applies the language to the running localization and to the save globals, then saves
        /// immediately, so the choice survives even if the player never leaves Settings normally.
        /// </summary>
        private void SetLanguage(string language)
        {
            LocalizationManager.Language = language;
            SaveGameGlobals.Instance.Language = language;
            SaveGameGlobals.Instance.Save();
        }

        private void OnEnClicked(Button button)
        {
            SetLanguage("English");
            // ChangeState leaves this instance first, destroying its buttons, then a fresh
            // instance rebuilds them; the title key is then looked up in the newly chosen
            // language.
            mm.ChangeState(new Language());
        }

        private void OnFrClicked(Button button)
        {
            SetLanguage("French");
            mm.ChangeState(new Language());
        }

        private void OnDeClicked(Button button)
        {
            SetLanguage("German");
            mm.ChangeState(new Language());
        }

        private void OnSpClicked(Button button)
        {
            SetLanguage("Spanish");
            mm.ChangeState(new Language());
        }

        private void OnItClicked(Button button)
        {
            SetLanguage("Italian");
            mm.ChangeState(new Language());
        }

        private void OnNlClicked(Button button)
        {
            SetLanguage("Dutch");
            mm.ChangeState(new Language());
        }

        private void OnPtClicked(Button button)
        {
            SetLanguage("Portuguese");
            mm.ChangeState(new Language());
        }

        private void OnSvClicked(Button button)
        {
            SetLanguage("Swedish");
            mm.ChangeState(new Language());
        }

        private void OnDaClicked(Button button)
        {
            SetLanguage("Danish");
            mm.ChangeState(new Language());
        }

        private void OnJaClicked(Button button)
        {
            SetLanguage("Japanese");
            mm.ChangeState(new Language());
        }

        private void OnBackClicked(Button button)
        {
            mm.ChangeState(new Settings());
        }

        public void EnterState(MenuManager mm)
        {
            this.mm = mm;
            mm.SetTitle("TITLE_MENU_LANGUAGES");
            // Only supported languages take a row, so rows fill without gaps: if French is not
            // supported, German takes row 1 instead of row 2. At most five rows, 0 to 4, are used,
            // within the six entries of ButtonPositions.
            int index = 0;
            if (ConfigSwitcher.Locale.IsLanguageSupported(ConfigSwitcher.Locale.Language.English))
            {
                // Each label is the language's own name at size 28, passed as a ready
                // StringSizePair, so it reads the same whatever language is current.
                languageButtons.Add(mm.CreateButton(mm.ButtonPositions[index++], new StringSizePair("English", 28), new Button.ButtonEmptyDelegate(OnEnClicked)));
            }
            if (ConfigSwitcher.Locale.IsLanguageSupported(ConfigSwitcher.Locale.Language.French))
            {
                languageButtons.Add(mm.CreateButton(mm.ButtonPositions[index++], new StringSizePair("Français", 28), new Button.ButtonEmptyDelegate(OnFrClicked)));
            }
            if (ConfigSwitcher.Locale.IsLanguageSupported(ConfigSwitcher.Locale.Language.German))
            {
                languageButtons.Add(mm.CreateButton(mm.ButtonPositions[index++], new StringSizePair("Deutsch", 28), new Button.ButtonEmptyDelegate(OnDeClicked)));
            }
            if (ConfigSwitcher.Locale.IsLanguageSupported(ConfigSwitcher.Locale.Language.Spanish))
            {
                languageButtons.Add(mm.CreateButton(mm.ButtonPositions[index++], new StringSizePair("Español", 28), new Button.ButtonEmptyDelegate(OnSpClicked)));
            }
            if (ConfigSwitcher.Locale.IsLanguageSupported(ConfigSwitcher.Locale.Language.Italian))
            {
                languageButtons.Add(mm.CreateButton(mm.ButtonPositions[index++], new StringSizePair("Italiano", 28), new Button.ButtonEmptyDelegate(OnItClicked)));
            }
            // Back leads to Settings, the screen that opens this one.
            backButton = mm.CreateBackButton(OnBackClicked);
        }

        public void Update(MenuManager mm)
        {
        }

        public void OnGui(MenuManager eh)
        {
        }

        public void OnHitByRayCast(MenuManager eh)
        {
        }

        public void LeaveState(MenuManager mm)
        {
            foreach (GameObject languageButton in languageButtons)
            {
                mm.DestroyButton(languageButton);
            }
            // DestroyButton accepts null, so clearing the reference here keeps a second LeaveState
            // harmless.
            mm.DestroyButton(backButton);
            backButton = null;
        }
    }

    /// <summary>
    /// Shows the lines of the Configs/Credits text as labels that rise and fade, one after another,
    /// while a different music track plays at a quarter of the volume. On entry it may first open a
    /// Facebook post modal; the scrolling starts only once no modal screen is left.
    /// </summary>
    private class Credits : State
    {
        private GameObject backButton;

        private MenuManager mm;

        /// <summary>
        /// Track that was playing on entry; LeaveState switches back to it.
        /// </summary>
        private string previousBGM;

        /// <summary>
        /// Index of the next entry to show; spawn wraps it back to 0 after the last entry, so the
        /// credits repeat until the player leaves.
        /// </summary>
        private int creditEntriesLine;

        private List<string> creditEntries;

        /// <summary>
        /// Labels still on screen. destroyLater removes each after six seconds and LeaveState
        /// destroys whatever is left.
        /// </summary>
        private HashSet<GameObject> mTexts = new HashSet<GameObject>();

        /// <summary>
        /// Set by LeaveState. Coroutines still waiting when the screen is left read it and stop
        /// instead of touching the list or the set.
        /// </summary>
        private bool quit;

        /// <summary>
        /// Seconds of wait per text line of the previous label, so longer entries get more room
        /// before the next one appears.
        /// </summary>
        private float spawnDelay = 0.5f;

        /// <summary>
        /// Line count of the label spawned last; it starts at 1 so the first label waits 0.5
        /// seconds.
        /// </summary>
        private int lineCount = 1;

        /// <summary>
        /// False while a modal screen from EnterState is open; it blocks the back button and delays
        /// the start of the scroll.
        /// </summary>
        private bool mScreenHasFocus = true;

        /// <summary>
        /// Makes Update skip the focus check on the frame right after the modal is created.
        /// </summary>
        private bool mModalScreenHasJustBeenLaunched;

        /// <summary>
        /// Ensures Update starts the spawn chain only once; after that each spawn run starts the
        /// next.
        /// </summary>
        private bool mCreditHasBeenStarted;

        public Credits()
        {
        }

        /// <summary>
        /// Removes one label six seconds after it was spawned, the same length as its rise and the
        /// end of its fade-out (5.5 seconds delay plus 0.5 seconds).
        /// </summary>
        private IEnumerator destroyLater(GameObject creditObject)
        {
            yield return new WaitForSeconds(6f);
            // Once quit is set, LeaveState has already destroyed every label and cleared the set,
            // so nothing is done here.
            if (!quit)
            {
                mTexts.Remove(creditObject);
                UnityEngine.Object.Destroy(creditObject);
            }
        }

        /// <summary>
        /// Spawns one credit label and then starts the next spawn, forming a single chain of
        /// coroutines for as long as the screen is up.
        /// </summary>
        private IEnumerator spawn()
        {
            // The wait depends on the previous label: one that had 3 lines makes the next one
            // appear after 0.5 × 3 = 1.5 seconds.
            yield return new WaitForSeconds(spawnDelay * lineCount);
            // After the last entry the index wraps to 0, the watched-credits achievement event
            // fires, and an extra six seconds pass so the last labels leave before the credits
            // start over.
            if (creditEntriesLine >= creditEntries.Count)
            {
                creditEntriesLine = 0;
                AchievementManager.Instance().EventOnWatchedCredits();
                yield return new WaitForSeconds(6f);
            }
            // Checked after both waits, so a chain that was sleeping when the screen was left ends
            // here without spawning.
            if (quit)
            {
                yield break;
            }
            string line = creditEntries[creditEntriesLine++];
            // Entries come from String.Split and are never null, so every entry, even an empty
            // one, spawns a label. The empty entry between the \r and \n of a line ending is shown
            // as an empty label after the usual wait.
            if (line != null)
            {
                // A line containing '|' is a title: only its last segment is used, as a
                // localization key that also supplies the font size.
                string[] split = line.Split('|');
                string text = string.Empty;
                int textSize = 26;
                // Titles get a small upward offset below and their size from the localization
                // table instead of the default 26.
                bool isTitle = split.Length > 1;
                if (!isTitle)
                {
                    string[] specialSplit = line.Split('\uffff');
                    if (specialSplit.Length > 1)
                    {
                        textSize = int.Parse(specialSplit[1]);
                    }
                    text = specialSplit[0].Replace("@@", "\n");
                }
                else
                {
                    StringSizePair locale = LocalizationManager.GetLocalizedText(split[split.Length - 1]);
                    text = locale.str;
                    textSize = locale.fontSize;
                }
                GameObject creditObject = new GameObject("Credit");
                TextLabel label = creditObject.AddComponent<TextLabel>();
                label.text = text;
                label.characterSize = textSize;
                label.textMeshPrefab = "Prefabs/MultiLineParagraphCenter";
                label.material = AssetLoader.Load<Material>("GUI/RedLithosFontBlackInGame");
                label.font = AssetLoader.Load<Font>("GUI/LithosPro-Black");
                // The alpha starts at 0; the first alpha tween below fades the label in.
                label.color = new Color(0.47058824f, 0.30980393f, 0.1254902f, 0f);
                label.WrapText = true;
                label.MaxWidth = 270f;
                label.Recreate();
                UnityTween unityTween = creditObject.AddComponent<UnityTween>();
                // The tween that gets configured is the one on the text mesh's object.
                unityTween = label.textMesh.gameObject.AddComponent<UnityTween>();
                // Two fades: from invisible to full over 0.5 seconds, then after a 5.5 second
                // delay back to invisible over 0.5 seconds.
                unityTween.alphas = new TweenAlphaObject[2];
                TweenAlphaObject tweenAlphaObject = new TweenAlphaObject();
                tweenAlphaObject.delay = 0f;
                tweenAlphaObject.ease = Ease.Linear;
                tweenAlphaObject.totalTime = 0.5f;
                tweenAlphaObject.tweenValue = 1f;
                unityTween.alphas[0] = tweenAlphaObject;
                tweenAlphaObject = new TweenAlphaObject();
                tweenAlphaObject.delay = 5.5f;
                tweenAlphaObject.ease = Ease.Linear;
                tweenAlphaObject.totalTime = 0.5f;
                tweenAlphaObject.tweenValue = 0f;
                unityTween.alphas[1] = tweenAlphaObject;
                // The next wait is scaled by this count, so a three-line entry holds the next one
                // back three times as long as a one-line entry.
                lineCount = label.Text.Split('\n').Length;
                // Every label starts at the same point below the visible area before it rises.
                creditObject.transform.position = new Vector3(742f, -500f, -800f);
                if (isTitle)
                {
                    // Titles start higher by 5 units per line: a two-line title starts 10 units
                    // above a normal label.
                    creditObject.transform.position = creditObject.transform.position + new Vector3(0f, 5 * lineCount, 0f);
                }
                unityTween.positions = new TweenPositionObject[1];
                TweenPositionObject tweenPositionObject = new TweenPositionObject();
                tweenPositionObject.delay = 0f;
                tweenPositionObject.ease = Ease.Linear;
                tweenPositionObject.totalTime = 6f;
                // Each label rises 300 units in a straight line over six seconds.
                tweenPositionObject.tweenValue = creditObject.transform.position + new Vector3(0f, 300f, 0f);
                unityTween.positions[0] = tweenPositionObject;
                // The next link of the chain starts before this label is registered; both
                // coroutines run on the manager, because this state is not a MonoBehaviour.
                mm.StartCoroutine(spawn());
                mm.StartCoroutine(destroyLater(creditObject));
                mTexts.Add(creditObject);
            }
        }

        /// <summary>
        /// Ignored while a modal screen has focus. Where back leads depends on where the credits
        /// were opened from.
        /// </summary>
        private void OnBackClicked(Button button)
        {
            if (!mScreenHasFocus)
            {
                return;
            }
            // Shared scene-load parameters; the world-map flag is cleared here so a later visit
            // from Extra is not taken for a world-map visit.
            ParamsObject paramObject = LoadLevelHelper.ParamObject;
            if (paramObject.mCameFromWorldMap)
            {
                paramObject.mCameFromWorldMap = false;
                // If the last cinematic was just unlocked, the game is marked finished and the
                // "MetaGoal" scene is loaded instead of the world map.
                if (WorldMapPageHandler.Instance().IsLastCinematicJustUnlocked())
                {
                    paramObject.mGameFinished = true;
                    LoadLevelHelper.LoadLevel("MetaGoal");
                }
                else
                {
                    LoadLevelHelper.LoadWorldMap();
                }
            }
            else
            {
                // Credits opened from the menu return to Extra, which holds the credits button.
                mm.ChangeState(new Extra());
            }
        }

        public void EnterState(MenuManager mm)
        {
            this.mm = mm;
            mm.SetTitle("TITLE_MENU_CREDITS");
            backButton = mm.CreateBackButton(OnBackClicked);
            // Without the credits asset the screen keeps only its title and back button; the music
            // is not changed.
            TextAsset textAsset = AssetLoader.Load<TextAsset>("Configs/Credits");
            if (textAsset == null)
            {
                return;
            }
            // Splitting on both '\n' and '\r' makes every line one entry whatever the line ending,
            // with an extra empty entry for each CRLF pair.
            creditEntries = new List<string>(textAsset.text.Split('\n', '\r'));
            creditEntries.Add(Settings.LoadVersion() + "\uffff22");
            // Remembered before the switch so LeaveState can restore the track.
            previousBGM = AudioManager.current_BGM;
            // The multiplier lowers the credits track; LeaveState puts it back to 1.
            AudioManager.VolumeMultiplier = 0.25f;
            AudioManager.FadeOutBGM(1f);
            AudioManager.PlayBGM("chap1");
            AudioManager.FadeInBGM(AudioManager.MusicVolume, 1f);
            // Applies only when the last level played is 40 and the selected content has save
            // index 0.
            if (SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.LastLevelPlayed == 40 && EpisodesManager.Instance.SelectedContent.SaveGameIndex == 0)
            {
                SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.FacebookPostLevel = 40;
                SaveGameGlobals.Instance.Save();
                // Looks up the chapter of the level just stored, which is 40 here.
                int chapterOfLevel = ProgressManager.CurrentProgress.episode.GetChapterOfLevel(SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.FacebookPostLevel);
                // FacebookPostSent is indexed by chapter; the modal opens only while that
                // chapter's post has not been sent.
                if (!SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.FacebookPostSent[chapterOfLevel])
                {
                    UnityEngine.Object.Instantiate(AssetLoader.Load<UnityEngine.Object>("FacebookPost"));
                    // The spawn chain and the back button wait until Update sees that the modal is
                    // gone.
                    mScreenHasFocus = false;
                    mModalScreenHasJustBeenLaunched = true;
                }
            }
        }

        public void Update(MenuManager mm)
        {
            // Skips one frame so the focus check does not run on the same Update that the modal
            // was launched for.
            if (mModalScreenHasJustBeenLaunched)
            {
                mModalScreenHasJustBeenLaunched = false;
            }
            else if (!mScreenHasFocus && GameObject.Find("ModalScreen") == null)
            {
                // Focus returns once no object named "ModalScreen" exists any more.
                mScreenHasFocus = true;
            }
            // Starts the spawn chain once, on the first frame the screen has focus: at once when
            // no modal was opened.
            if (mScreenHasFocus && !mCreditHasBeenStarted)
            {
                mCreditHasBeenStarted = true;
                mm.StartCoroutine(spawn());
            }
            // Escape always returns to Extra, without the world-map handling done by the back
            // button.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                mm.ChangeState(new Extra());
            }
        }

        public void OnGui(MenuManager eh)
        {
        }

        public void OnHitByRayCast(MenuManager eh)
        {
        }

        /// <summary>
        /// Restores music and volume, frees the back button and every label still on screen, then
        /// sets quit.
        /// </summary>
        public void LeaveState(MenuManager mm)
        {
            AudioManager.FadeOutBGM(1f);
            AudioManager.PlayBGM(previousBGM);
            AudioManager.FadeInBGM(AudioManager.MusicVolume, 1f);
            AudioManager.VolumeMultiplier = 1f;
            mm.DestroyButton(backButton);
            backButton = null;
            // These calls take coroutine names; the quit flag set below is what makes the pending
            // spawn and destroyLater runs exit.
            mm.StopCoroutine("spawn");
            mm.StopCoroutine("destroyLater");
            foreach (GameObject creditObject in mTexts)
            {
                UnityEngine.Object.Destroy(creditObject);
            }
            mTexts.Clear();
            // Set last, after the set has been cleared, so a destroyLater that wakes later skips
            // both removal and destruction.
            quit = true;
        }
    }

    /// <summary>
    /// Shows the four profile slots, each as a button with the profile name and progress, plus a
    /// delete button for slots that hold a profile. Choosing an empty slot starts name entry for
    /// it.
    /// </summary>
    private class Profile : State
    {
        /// <summary>
        /// Indexed by slot 0 to 3, the same index as the rows in ButtonPositions.
        /// </summary>
        private GameObject[] profileButton = new GameObject[4];

        /// <summary>
        /// Entries stay null for empty slots, which have no delete button; DestroyButton accepts
        /// null.
        /// </summary>
        private GameObject[] profileDeleteButton = new GameObject[4];

        private GameObject unlockAll;

        private GameObject backButton;

        private MenuManager mm;

        /// <summary>
        /// Maps each Button component to its slot, because click handlers receive only the clicked
        /// Button.
        /// </summary>
        private Dictionary<Button, int> profileOfSelectButton = new Dictionary<Button, int>();

        private Dictionary<Button, int> profileOfDeleteButton = new Dictionary<Button, int>();

        public Profile()
        {
        }

        /// <summary>
        /// Switches the current profile, logging out any Facebook session so it does not carry over
        /// to another profile.
        /// </summary>
        private void OnProfileSelect(Button button)
        {
            MetricsManagerScript.Trigger(Metrics.Event.ProfileChanged);
            // The previous profile is read before the switch; EnterName returns to it if the
            // player backs out.
            int currentProfile = SaveGames.GetCurrentProfile();
            int profile = profileOfSelectButton[button];
            SaveGames.SetCurrentProfile(profile);
            if (FacebookWrapper.IsSessionValid())
            {
                FacebookWrapper.Logout();
            }
            // An empty slot goes to name entry with the previous slot, so name entry shows a back
            // button.
            if (!SaveGameGlobals.Instance.Profiles.ContainsKey(profile))
            {
                mm.ChangeState(new EnterName(profile, currentProfile));
            }
            else
            {
                // The profile label at the bottom of the screen is refreshed for the newly current
                // profile.
                mm.UpdateProfileLabel();
                mm.ChangeState(new MainMenu());
            }
        }

        private void OnProfileDelete(Button button)
        {
            // The current profile cannot be deleted; the player is told so instead of being asked
            // to confirm.
            if (SaveGames.GetCurrentProfile() == profileOfDeleteButton[button])
            {
                mm.ChangeState(new CannotDeleteProfile());
            }
            else
            {
                mm.ChangeState(new DeleteProfileConfirm(profileOfDeleteButton[button]));
            }
        }

        private void OnBackClicked(Button button)
        {
            mm.ChangeState(new MainMenu());
        }

        /// <summary>
        /// Cheat button handler; the screen is rebuilt so the progress shown on each slot is
        /// recomputed.
        /// </summary>
        private void UnlockAll(Button button)
        {
            ProgressManager.UnlockAll();
            mm.ChangeState(new Profile());
        }

        /// <summary>
        /// Button text for a slot: dashes when the slot is empty or still holds the "_" placeholder
        /// name that EnterName gives a profile until it is named.
        /// </summary>
        private StringSizePair GetProfileLocale(int profile)
        {
            StringSizePair localizedText = LocalizationManager.GetLocalizedText("CHANGE_TO_PROFILE");
            string buttonText;
            if (!SaveGameGlobals.Instance.Profiles.ContainsKey(profile) || SaveGameGlobals.Instance.Profiles[profile].ProfileName == "_")
            {
                buttonText = "----------";
                // While the current profile is itself still unnamed, the placeholder entry for the
                // slot being drawn is removed from the profile table.
                if (SaveGameGlobals.Instance.CurrentProfile.ProfileName == "_")
                {
                    SaveGameGlobals.Instance.Profiles.Remove(profile);
                }
            }
            else
            {
                string profileName = SaveGameGlobals.Instance.Profiles[profile].ProfileName;
                // The localized format takes the name as {0} and the progress percent as {1}.
                buttonText = string.Format(localizedText.str, profileName, ProgressManager.GetProfileProgressPercent(SaveGameGlobals.Instance.Profiles[profile]));
            }
            return new StringSizePair(buttonText, localizedText.fontSize);
        }

        private GameObject CreateDeleteButton(Vector2 position, Button.ButtonEmptyDelegate buttonDelegate)
        {
            // Delete buttons use the delete sprites and an empty label; the manager's click sound
            // is hooked before the caller's handler, so it plays first.
            GameObject deleteButton = UnityEngine.Object.Instantiate(AssetLoader.Load<GameObject>("GUI/Button")) as GameObject;
            Button button = deleteButton.GetComponent<Button>();
            button.Init("button_main_delete_normal", "button_main_delete_down", "button_main_delete_rollover", string.Empty, position, string.Empty, 0, true, false, false, string.Empty, string.Empty, MenuManager.CreateTextLabelForButton(new StringSizePair(string.Empty, 28)));
            button.OnButtonClicked += new Button.ButtonEmptyDelegate(mm.OnButtonClick);
            button.OnButtonClicked += buttonDelegate;
            return deleteButton;
        }

        private void CreateProfileButton(int profile)
        {
            // The slot's button sits on the slot's own row of ButtonPositions.
            profileButton[profile] = mm.CreateButton(mm.ButtonPositions[profile] + new Vector2(0f, 0f), GetProfileLocale(profile), new Button.ButtonEmptyDelegate(OnProfileSelect));
            profileOfSelectButton.Add(profileButton[profile].GetComponent<Button>(), profile);
            if (SaveGameGlobals.Instance.Profiles.ContainsKey(profile))
            {
                // The delete button sits 250 units right of and 12 below the slot's row, and only
                // for slots that hold a profile.
                profileDeleteButton[profile] = CreateDeleteButton(mm.ButtonPositions[profile] + new Vector2(250f, 12f), new Button.ButtonEmptyDelegate(OnProfileDelete));
                profileOfDeleteButton.Add(profileDeleteButton[profile].GetComponent<Button>(), profile);
            }
        }

        private void DestroyProfileButton(int profile)
        {
            mm.DestroyButton(profileButton[profile]);
            profileButton[profile] = null;
            mm.DestroyButton(profileDeleteButton[profile]);
            profileDeleteButton[profile] = null;
        }

        /// <summary>
        /// Builds all four slot buttons in row order, the cheat button on row 4 when cheats are on,
        /// and the back button.
        /// </summary>
        public void EnterState(MenuManager mm)
        {
            this.mm = mm;
            mm.SetTitle("TITLE_MENU_PROFILES");
            int index = 0;
            CreateProfileButton(index++);
            CreateProfileButton(index++);
            CreateProfileButton(index++);
            CreateProfileButton(index++);
            // The same flag is checked in LeaveState, so the button is freed exactly when it was
            // made.
            if (ConfigSwitcher.IsCheatEnabled)
            {
                unlockAll = mm.CreateButton(mm.ButtonPositions[4] + new Vector2(0f, 0f), "UNLOCK_ALL", new Button.ButtonEmptyDelegate(UnlockAll));
            }
            backButton = mm.CreateBackButton(OnBackClicked);
        }

        public void Update(MenuManager mm)
        {
            // Escape does what the back button does.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                mm.ChangeState(new MainMenu());
            }
        }

        public void OnGui(MenuManager eh)
        {
        }

        public void OnHitByRayCast(MenuManager eh)
        {
        }

        /// <summary>
        /// Frees the same buttons EnterState made, slot by slot.
        /// </summary>
        public void LeaveState(MenuManager mm)
        {
            int index = 0;
            DestroyProfileButton(index++);
            DestroyProfileButton(index++);
            DestroyProfileButton(index++);
            DestroyProfileButton(index++);
            if (ConfigSwitcher.IsCheatEnabled)
            {
                mm.DestroyButton(unlockAll);
                unlockAll = null;
            }
            mm.DestroyButton(backButton);
            backButton = null;
        }
    }

    /// <summary>
    /// Name entry for a new profile in a given slot. A placeholder profile named "_" is created at
    /// once and made current; OK saves it under the typed name and Back deletes it and restores the
    /// previous profile.
    /// </summary>
    private class EnterName : State
    {
        /// <summary>
        /// Input method for the name: reads and writes the typed name, reports Enter, and gets the
        /// state's lifecycle calls.
        /// </summary>
        private interface PlatformImplementation
        {
            bool FirstProfileCreation
            {
                set;
            }

            string Name
            {
                get;
                set;
            }

            bool EnterPressed
            {
                get;
                set;
            }

            void EnterState(EnterName en);

            void Update(EnterName en);

            void LeaveState(EnterName en);

            void OnGui(EnterName en);

            void OnHitByRayCast(EnterName en);
        }

        /// <summary>
        /// Desktop input: an immediate-mode GUI text field drawn each OnGui, focused on the first
        /// frame.
        /// </summary>
        private class PC : PlatformImplementation
        {
            private GUIStyle style;

            private string name = string.Empty;

            private bool firstFrame = true;

            /// <summary>
            /// Ignored here; only the touchscreen input uses it.
            /// </summary>
            public bool FirstProfileCreation
            {
                set
                {
                }
            }

            public string Name
            {
                get
                {
                    return name;
                }
                set
                {
                    name = value;
                }
            }

            public bool EnterPressed
            {
                get;
                set;
            }

            private int FontSize => 28;

            /// <summary>
            /// Uses the menu text colour for every state of the field, so it does not change on
            /// hover, click or focus.
            /// </summary>
            public void EnterState(EnterName en)
            {
                style = new GUIStyle();
                style.fontSize = FontSize;
                style.name = "CustomField";
                style.normal.textColor = textColor;
                style.hover.textColor = textColor;
                style.active.textColor = textColor;
                style.focused.textColor = textColor;
                style.alignment = TextAnchor.UpperCenter;
            }

            /// <summary>
            /// Reapplies the size each frame.
            /// </summary>
            public void Update(EnterName en)
            {
                style.fontSize = FontSize;
            }

            public void LeaveState(EnterName en)
            {
            }

            public void OnGui(EnterName en)
            {
                // Selection and cursor settings apply to the whole GUI skin while this state
                // draws.
                GUI.skin.settings.selectionColor = new Color(0.2901961f, 0.14509805f, 0.047058824f, 0.69803923f);
                GUI.skin.settings.cursorFlashSpeed = 1f;
                GUI.skin.settings.cursorColor = textColor;
                // The GUI matrix maps the fixed layout rectangle below to the current screen size.
                GUI.matrix = FullScreenHandler.GuiMatrix;
                try
                {
                    string text = name;
                    GUI.SetNextControlName("MyTextField");
                    // The Enter check runs before TextField is drawn, so the key event is seen
                    // before the field handles it; Update reads and clears the flag.
                    if (Event.current.Equals(Event.KeyboardEvent("[enter]")) || Event.current.Equals(Event.KeyboardEvent("return")))
                    {
                        EnterPressed = true;
                    }
                    // The field returns the edited text, which becomes the name read by
                    // EnterName.Update on the next frame.
                    name = GUI.TextField(new Rect(570f, 320f, 342f, FontSize), text, style);
                    // Focus is requested once, after the named control exists, so the player can
                    // type at once.
                    if (firstFrame)
                    {
                        GUI.FocusControl("MyTextField");
                        firstFrame = false;
                    }
                }
                catch (ArgumentOutOfRangeException)
                {
                }
            }

            public void OnHitByRayCast(EnterName en)
            {
            }
        }

        /// <summary>
        /// Touchscreen input: the on-screen keyboard holds the text, a TextLabel shows it, and a
        /// collider lets a tap reopen the keyboard.
        /// </summary>
        private class iOS : PlatformImplementation
        {
            private const int FontSize = 28;

            /// <summary>
            /// Also the reference point for the tap collider's centre.
            /// </summary>
            private readonly Vector3 namePosition = new Vector3(737f, -322f, -820f);

            private BoxCollider nameCollider;

            private GameObject nameObject;

            private TouchScreenKeyboard keyboard;

            /// <summary>
            /// Set through FirstProfileCreation; only then does closing the keyboard with Done
            /// count as Enter.
            /// </summary>
            private bool firstProfile;

            /// <summary>
            /// Name reported when no keyboard exists, and the text a new keyboard opens with.
            /// </summary>
            private string defaultName;

            public bool EnterPressed
            {
                get;
                set;
            }

            public bool FirstProfileCreation
            {
                set
                {
                    firstProfile = value;
                }
            }

            /// <summary>
            /// While a keyboard is open its text is the name, so typing shows up in
            /// EnterName.Update on the next frame.
            /// </summary>
            public string Name
            {
                get
                {
                    if (keyboard != null)
                    {
                        return keyboard.text;
                    }
                    return defaultName;
                }
                // Called every frame by EnterName.Update with the validated name, which pushes it
                // back into the keyboard and the label.
                set
                {
                    defaultName = value;
                    if (keyboard != null)
                    {
                        keyboard.text = value;
                    }
                    if (nameObject != null)
                    {
                        TextLabel nameLabel = nameObject.GetComponent<TextLabel>();
                        // Recreating only on change matters because the setter runs every frame.
                        if (nameLabel.text != value)
                        {
                            nameLabel.text = value;
                            nameLabel.Recreate();
                        }
                    }
                }
            }

            public void EnterState(EnterName en)
            {
                // EnterName sets Name before calling this, so the keyboard opens already holding
                // the default name.
                keyboard = TouchScreenKeyboard.Open(defaultName, TouchScreenKeyboardType.ASCIICapable, false, false, false, false, defaultName);
                CreateNameLabel(en);
            }

            public void Update(EnterName en)
            {
                // Done counts as Enter only for the first profile; otherwise the player confirms
                // with OK.
                if (keyboard != null && firstProfile)
                {
                    EnterPressed = keyboard.done;
                }
            }

            public void LeaveState(EnterName en)
            {
                // The collider was added to the manager's object, so it is the component that is
                // destroyed, not the object.
                UnityEngine.Object.Destroy(nameObject);
                UnityEngine.Object.Destroy(nameCollider);
                if (keyboard != null)
                {
                    keyboard.active = false;
                }
            }

            public void OnGui(EnterName en)
            {
            }

            /// <summary>
            /// Places the name label at namePosition and a tap collider on the manager's own
            /// object.
            /// </summary>
            private void CreateNameLabel(EnterName en)
            {
                nameObject = new GameObject("Name");
                nameObject.transform.position = namePosition;
                TextLabel textLabel = nameObject.AddComponent<TextLabel>();
                textLabel.text = Name;
                textLabel.characterSize = FontSize;
                textLabel.textFromLocal = false;
                textLabel.textMeshPrefab = "Prefabs/MultiLineParagraphCenter";
                textLabel.material = AssetLoader.Load<Material>("GUI/RedLithosFontBlack");
                textLabel.font = AssetLoader.Load<Font>("GUI/LithosPro-Black");
                textLabel.color = textColor;
                textLabel.WrapText = true;
                textLabel.MaxWidth = 378f;
                textLabel.Recreate();
                nameCollider = en.mm.gameObject.AddComponent<BoxCollider>();
                // FontSize / 2 moves the centre 14 units below namePosition, giving a 250 by 58
                // box centred at (737, -336, -820).
                nameCollider.center = namePosition + Vector3.down * FontSize / 2f;
                nameCollider.size = new Vector3(250f, 58f, 0f);
            }

            public void OnHitByRayCast(EnterName en)
            {
                // A new keyboard is opened only when none is open, starting from the current name.
                if (keyboard == null || keyboard.done)
                {
                    keyboard = TouchScreenKeyboard.Open(Name, TouchScreenKeyboardType.ASCIICapable, false, false, false, false, Name);
                }
            }
        }

        /// <summary>
        /// Longest allowed name; Validate reverts any edit that would make it longer.
        /// </summary>
        private const int maxLength = 8;

        /// <summary>
        /// Protected so a derived screen could reuse it; LeaveState destroys it.
        /// </summary>
        protected GameObject questionObject;

        private GameObject errorObject;

        private GameObject yesButton;

        private GameObject backButton;

        /// <summary>
        /// -1 means no earlier profile to return to: no back button is made and Escape goes to the
        /// profile list instead.
        /// </summary>
        private int mLastIndex = -1;

        /// <summary>
        /// The placeholder profile; OK names it, Back deletes its slot.
        /// </summary>
        private SaveGameProfile newProfile;

        protected MenuManager mm;

        private Sprite mProfileLabelBackground;

        protected readonly Vector3 questionPosition = new Vector3(737f, -272f, -820f);

        private readonly Vector3 errorPosition = new Vector3(737f, -200f, -800f);

        /// <summary>
        /// Last accepted name, restored when an edit makes the name too long.
        /// </summary>
        private string lastName = string.Empty;

        /// <summary>
        /// The touchscreen input is used for name entry.
        /// </summary>
        private PlatformImplementation impl = new iOS();

        /// <summary>
        /// Result of the last IsValid call.
        /// </summary>
        private bool mIsValide = true;

        /// <summary>
        /// Used when there is no profile to go back to: first start and deleting the current
        /// profile.
        /// </summary>
        public EnterName(int index)
        {
            newProfile = new SaveGameProfile("_");
            newProfile.Index = index;
            // The placeholder is registered and made current at once, so it counts as the current
            // profile while the name is typed.
            SaveGameGlobals.Instance.Profiles[index] = newProfile;
            SaveGameGlobals.Instance.CurrentProfile = newProfile;
            impl.FirstProfileCreation = true;
        }

        /// <summary>
        /// Used from the profile list, where lastIndex is the profile that was current before.
        /// </summary>
        public EnterName(int index, int lastIndex)
        {
            mLastIndex = lastIndex;
            newProfile = new SaveGameProfile("_");
            newProfile.Index = index;
            SaveGameGlobals.Instance.Profiles[index] = newProfile;
            SaveGameGlobals.Instance.CurrentProfile = newProfile;
            // Only a state without an earlier profile treats the keyboard's Done as confirmation.
            impl.FirstProfileCreation = (mLastIndex == -1);
        }

        /// <summary>
        /// Default name for a slot, numbered from 1: slot 0 fills {0} with 1.
        /// </summary>
        private static StringSizePair GetProfileLocale(int profile)
        {
            StringSizePair localizedText = LocalizationManager.GetLocalizedText("DEFAULT_PROFILE_NAME");
            return new StringSizePair(string.Format(localizedText.str, profile + 1), localizedText.fontSize);
        }

        /// <summary>
        /// Stores the typed name on the placeholder profile, saves it, and makes its slot current
        /// before returning to the main menu.
        /// </summary>
        private void OnYesClicked(Button button)
        {
            MetricsManagerScript.Trigger(Metrics.Event.ProfileCreated);
            // impl.Name was validated and written back in the last Update, so it holds only
            // letters and digits.
            SaveGameGlobals.Instance.CurrentProfile.ProfileName = impl.Name;
            SaveGameGlobals.Instance.CurrentProfile.Save();
            SaveGames.SetCurrentProfile(SaveGameGlobals.Instance.CurrentProfile.Index);
            mm.UpdateProfileLabel();
            mm.ChangeState(new MainMenu());
        }

        /// <summary>
        /// Makes the earlier profile current again and removes the placeholder slot, then shows the
        /// profile list.
        /// </summary>
        private void OnBackClicked(Button button)
        {
            SaveGames.SetCurrentProfile(mLastIndex);
            SaveGames.DeleteProfile(newProfile.Index);
            mm.ChangeState(new Profile());
        }

        /// <summary>
        /// Resolves the localized text here and turns textFromLocal off, so the label shows the
        /// text as given.
        /// </summary>
        private GameObject CreateQuestion(Vector3 pos, string locale)
        {
            GameObject gameObject = new GameObject(locale);
            gameObject.transform.position = pos;
            TextLabel textLabel = gameObject.AddComponent<TextLabel>();
            StringSizePair localizedText = LocalizationManager.GetLocalizedText(locale);
            textLabel.text = localizedText.str;
            textLabel.characterSize = localizedText.fontSize;
            textLabel.textFromLocal = false;
            textLabel.textMeshPrefab = "Prefabs/MultiLineParagraphCenter";
            textLabel.material = AssetLoader.Load<Material>("GUI/RedLithosFontBlack");
            textLabel.font = AssetLoader.Load<Font>("GUI/LithosPro-Black");
            textLabel.color = textColor;
            textLabel.WrapText = true;
            textLabel.MaxWidth = 378f;
            textLabel.Recreate();
            return gameObject;
        }

        /// <summary>
        /// Builds an empty error label; SetError fills in its text and size.
        /// </summary>
        private GameObject CreateError(Vector3 pos)
        {
            GameObject gameObject = new GameObject("Error");
            gameObject.transform.position = pos;
            TextLabel textLabel = gameObject.AddComponent<TextLabel>();
            textLabel.textMeshPrefab = "Prefabs/MultiLineParagraphCenter";
            textLabel.material = AssetLoader.Load<Material>("GUI/RedLithosFontBlack");
            textLabel.font = AssetLoader.Load<Font>("GUI/LithosPro-Black");
            textLabel.color = textColor;
            textLabel.WrapText = true;
            textLabel.MaxWidth = 378f;
            textLabel.textFromLocal = false;
            return gameObject;
        }

        /// <summary>
        /// Background sprite behind the name; LeaveState frees it.
        /// </summary>
        private void CreateProfileLabelBackground()
        {
            mProfileLabelBackground = SpriteSet.InstanciateSprite("profil_box");
            mProfileLabelBackground.hidden = false;
            mProfileLabelBackground.SetDrawLayer(0);
            mProfileLabelBackground.SetPosition(new Vector2(580f, 190f));
            mProfileLabelBackground.SetZ(-805f);
        }

        public virtual void EnterState(MenuManager mm)
        {
            this.mm = mm;
            // The corner buttons are hidden for the whole entry; LeaveState shows them again.
            mm.SetLORVOZAButtonsVisible(false);
            mm.SetTitle("TITLE_MENU_PROFILES");
            questionObject = CreateQuestion(questionPosition, "ENTER_NAME_QUESTION");
            errorObject = CreateError(errorPosition);
            // SetError needs the error label, so CreateError must come first.
            SetError("ERROR_NO_ERROR");
            CreateProfileLabelBackground();
            // The OK button sits on row 4 and is moved forward to z -850.
            yesButton = mm.CreateButton(mm.ButtonPositions[4], "OK", new Button.ButtonEmptyDelegate(OnYesClicked));
            yesButton.GetComponent<Button>().SetZ(-850f);
            if (mLastIndex != -1)
            {
                backButton = mm.CreateBackButton(OnBackClicked);
            }
            // The default name uses the slot's number, e.g. slot 2 gives a name containing 3.
            string defaultName = GetProfileLocale(SaveGameGlobals.Instance.CurrentProfile.Index).str;
            // Cut to eight characters, for example a ten-character default keeps its first eight;
            // a space in it is then removed by Validate on the first Update.
            impl.Name = defaultName.Substring(0, Mathf.Min(maxLength, defaultName.Length));
            // The accepted name starts as the default, so the first too-long edit falls back to
            // it.
            lastName = impl.Name.Substring(0, Mathf.Min(maxLength, impl.Name.Length));
            // Runs last, after Name is set, so the keyboard and label start with the default name.
            impl.EnterState(this);
        }

        /// <summary>
        /// Each frame the typed name is cleaned, written back, checked, and OK is enabled only for
        /// a valid name.
        /// </summary>
        public void Update(MenuManager mm)
        {
            impl.Update(this);
            string name = impl.Name;
            Validate(ref name);
            // The cleaned name becomes the fallback for the next too-long edit.
            lastName = name;
            impl.Name = name;
            // IsValid also sets the error label, so the message follows the name as it is typed.
            yesButton.GetComponent<Button>().SetEnabled(IsValid(name));
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // Escape undoes the entry as Back does; the first profile, which has no Back and no
                // profile to go back to, only goes to the profiles.
                if (mLastIndex != -1)
                {
                    OnBackClicked(null);
                }
                else
                {
                    mm.ChangeState(new Profile());
                }
            }
            else if (IsValid(name) && (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter) || impl.EnterPressed))
            {
                // Enter, keypad Enter or the input's own Enter flag confirm exactly as OK does,
                // but only for a valid name.
                OnYesClicked(yesButton.GetComponent<Button>());
            }
            // Cleared every frame so one press is not acted on again in a later frame.
            impl.EnterPressed = false;
        }

        /// <summary>
        /// Removes every character that is not an ASCII letter or digit: "Bob 2!" becomes "Bob2".
        /// If the result is over eight characters the name reverts to the last accepted one, so
        /// typing a ninth letter after "ABCDEFGH" leaves "ABCDEFGH".
        /// </summary>
        private void Validate(ref string name)
        {
            name = System.Text.RegularExpressions.Regex.Replace(name, "[^a-zA-Z0-9]", string.Empty);
            if (name.Length > maxLength)
            {
                name = lastName;
            }
        }

        /// <summary>
        /// Empty names and names matching any existing profile, ignoring case, are rejected. The
        /// placeholder's own "_" name never matches, because Validate removes underscores.
        /// </summary>
        private bool IsValid(string name)
        {
            mIsValide = false;
            if (name.Length == 0)
            {
                SetError("ERROR_EMPTY_NAME");
                return false;
            }
            foreach (SaveGameProfile profile in SaveGameGlobals.Instance.Profiles.Values)
            {
                if (name.ToLower() == profile.ProfileName.ToLower())
                {
                    SetError("ERROR_DUPLICATE_NAME");
                    return false;
                }
            }
            mIsValide = true;
            SetError("ERROR_NO_ERROR");
            return true;
        }

        /// <summary>
        /// Shows a localized message by key, taking both the text and size from the table;
        /// "ERROR_NO_ERROR" is the key used for the valid case.
        /// </summary>
        private void SetError(string message)
        {
            StringSizePair localizedText = LocalizationManager.GetLocalizedText(message);
            TextLabel errorLabel = errorObject.GetComponent<TextLabel>();
            errorLabel.text = localizedText.str;
            errorLabel.characterSize = localizedText.fontSize;
            errorLabel.Recreate();
        }

        public void OnGui(MenuManager eh)
        {
            impl.OnGui(this);
        }

        public void OnHitByRayCast(MenuManager eh)
        {
            impl.OnHitByRayCast(this);
        }

        /// <summary>
        /// The LORVOZA buttons hidden in EnterState are shown again. The back button may be null here,
        /// which DestroyButton allows.
        /// </summary>
        public void LeaveState(MenuManager mm)
        {
            // The corner buttons hidden in EnterState are shown again first.
            mm.SetLORVOZAButtonsVisible(true);
            if (mProfileLabelBackground != null)
            {
                mProfileLabelBackground.FreeSprite();
            }
            // The input frees its own objects and keyboard before the state's buttons and labels
            // go.
            impl.LeaveState(this);
            mm.DestroyButton(yesButton);
            yesButton = null;
            mm.DestroyButton(backButton);
            backButton = null;
            UnityEngine.Object.Destroy(questionObject);
            UnityEngine.Object.Destroy(errorObject);
        }
    }

    /// <summary>
    /// Base yes/no screen: a derived class sets the title and question keys before calling this
    /// EnterState and overrides the two click handlers.
    /// </summary>
    private class Question : State
    {
        protected GameObject questionObject;

        private GameObject yesButton;

        private GameObject noButton;

        private GameObject backButton;

        protected MenuManager mm;

        /// <summary>
        /// Localization key for the title; derived EnterState sets it before calling the base.
        /// </summary>
        protected string title = string.Empty;

        /// <summary>
        /// Localization key for the question; derived EnterState sets it before calling the base.
        /// </summary>
        protected string question = string.Empty;

        protected string param = string.Empty;

        /// <summary>
        /// Where the question label is placed; derived classes may replace the whole label in
        /// CreateQuestion.
        /// </summary>
        protected Vector3 questionPosition = new Vector3(742f, -242f, -800f);

        public Question()
        {
        }

        protected virtual void OnYesClicked(Button button)
        {
        }

        protected virtual void OnNoClicked(Button button)
        {
        }

        /// <summary>
        /// The key is stored as the label text with textFromLocal on, so the label shows the
        /// localized text at size 28 and wraps at 270 units.
        /// </summary>
        public virtual GameObject CreateQuestion(Vector3 pos, string locale)
        {
            GameObject gameObject = new GameObject(locale);
            gameObject.transform.position = pos;
            TextLabel textLabel = gameObject.AddComponent<TextLabel>();
            textLabel.text = locale;
            textLabel.characterSize = 28;
            textLabel.textFromLocal = true;
            textLabel.textMeshPrefab = "Prefabs/MultiLineParagraphCenter";
            textLabel.material = AssetLoader.Load<Material>("GUI/RedLithosFontBlack");
            textLabel.font = AssetLoader.Load<Font>("GUI/LithosPro-Black");
            textLabel.color = textColor;
            textLabel.WrapText = true;
            textLabel.MaxWidth = 270f;
            textLabel.Recreate();
            return gameObject;
        }

        public virtual void EnterState(MenuManager mm)
        {
            this.mm = mm;
            mm.SetTitle(title);
            questionObject = CreateQuestion(questionPosition, question);
            // Yes goes on row 3 and No on row 4.
            yesButton = mm.CreateButton(mm.ButtonPositions[3], "YES", new Button.ButtonEmptyDelegate(OnYesClicked));
            noButton = mm.CreateButton(mm.ButtonPositions[4], "NO", new Button.ButtonEmptyDelegate(OnNoClicked));
        }

        public virtual void Update(MenuManager mm)
        {
        }

        public void OnGui(MenuManager eh)
        {
        }

        public void OnHitByRayCast(MenuManager eh)
        {
        }

        /// <summary>
        /// Frees Yes, No and the question label; derived screens with more objects free the rest
        /// after calling this.
        /// </summary>
        public virtual void LeaveState(MenuManager mm)
        {
            mm.DestroyButton(yesButton);
            yesButton = null;
            mm.DestroyButton(noButton);
            noButton = null;
            UnityEngine.Object.Destroy(questionObject);
        }
    }

    /// <summary>
    /// Asks whether to quit. On Android, Yes sends the app to the background through the current
    /// activity.
    /// </summary>
    private class QuitConfirm : Question
    {
        public QuitConfirm()
        {
        }

        protected override void OnYesClicked(Button button)
        {
            // moveTaskToBack(true) moves the activity to the background without finishing it; this
            // state is still current when the app returns.
            new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").Call<bool>("moveTaskToBack", new object[1]
            {
                true
            });
        }

        protected override void OnNoClicked(Button button)
        {
            mm.ChangeState(new MainMenu());
        }

        public override void EnterState(MenuManager mm)
        {
            title = "QUIT";
            question = "CONFIRM_QUIT";
            base.EnterState(mm);
        }
    }

    /// <summary>
    /// Asks before deleting a profile that is not the current one, naming it in the question.
    /// </summary>
    private class DeleteProfileConfirm : Question
    {
        private int profileToDelete;

        public DeleteProfileConfirm(int profile)
        {
            profileToDelete = profile;
        }

        protected override void OnYesClicked(Button button)
        {
            // The profile is deleted before the current index is compared below.
            SaveGames.DeleteProfile(profileToDelete);
            MetricsManagerScript.Trigger(Metrics.Event.ProfileDeleted);
            if (profileToDelete == SaveGameGlobals.Instance.CurrentProfileIndex)
            {
                // If the deleted slot is still the current index, name entry starts for that slot
                // with no profile to go back to.
                mm.ChangeState(new EnterName(SaveGameGlobals.Instance.CurrentProfileIndex));
            }
            else
            {
                mm.ChangeState(new Profile());
            }
        }

        protected override void OnNoClicked(Button button)
        {
            mm.ChangeState(new Profile());
        }

        public override void EnterState(MenuManager mm)
        {
            title = "TITLE_MENU_DELETE_PROFILE";
            question = "DELETE_QUESTION";
            // The base builds the question from its key, then the text is edited in place.
            base.EnterState(mm);
            TextLabel questionLabel = questionObject.GetComponent<TextLabel>();
            questionLabel.TextFromLocal = false;
            // "@@" in the localized text becomes a line break and {0} is filled with the profile's
            // name, so the profile must still exist in the table here.
            questionLabel.Text = questionLabel.Text.Replace("@@", "\n");
            questionLabel.Text = string.Format(questionLabel.Text, SaveGameGlobals.Instance.Profiles[profileToDelete].ProfileName);
            questionLabel.TextFromLocal = true;
        }

        public override void Update(MenuManager mm)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                mm.ChangeState(new Profile());
            }
        }
    }

    /// <summary>
    /// Asks whether to resume the saved game; Yes loads the saved level and No starts a new path
    /// through episode choice or the world map.
    /// </summary>
    private class ContinueConfirm : Question
    {
        private GameObject backButton;

        /// <summary>
        /// Fixed spot for the question, used instead of the position passed to CreateQuestion.
        /// </summary>
        protected Vector3 positionofquestion = new Vector3(742f, -280f, -800f);

        public ContinueConfirm()
        {
        }

        protected override void OnYesClicked(Button button)
        {
            // The load runs from a coroutine after a short wait; the metric is sent at once.
            mm.StartCoroutine(WaitForSoundToPlayYES());
            MetricsManagerScript.Trigger(Metrics.Event.ContinueYesClicked);
        }

        /// <summary>
        /// Waits 0.05 seconds, then loads the saved level through the level loader scene.
        /// </summary>
        private IEnumerator WaitForSoundToPlayYES()
        {
            yield return new WaitForSeconds(0.05f);
            ParamsObject paramObject = LoadLevelHelper.ParamObject;
            // The saved level is numbered within its episode; that value is stored as the
            // episode's last level played before the global number is built.
            int lastLevelPlayed = SaveGameGlobals.Instance.CurrentProfile.GameStateLevelToLoad;
            int saveGameIndex = EpisodesManager.Instance.SelectedContent.SaveGameIndex;
            SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.LastLevelPlayed = lastLevelPlayed;
            // Adds the level counts of every content before the saved one. For example, with saved
            // content index 1, an earlier episode of 40 levels and saved level 5, the level to
            // load is 45.
            for (int i = 0; i < saveGameIndex; i++)
            {
                lastLevelPlayed += ProgressManager.Episodes[EpisodesManager.Instance.ContentList[i].ProductIdentifier].MaxLevel;
            }
            paramObject.mLevelToLoad = lastLevelPlayed;
            paramObject.mContinueGame = true;
            // The level loader scene reads mLevelToLoad and mContinueGame from the shared
            // parameters set above.
            LoadLevelHelper.LoadLevel("LevelLoader", new List<LoadingScreenWaitableObject>(), true);
            WorldMapPageHandler.Instance().UpdateCinematicUnlockValue();
        }

        protected override void OnNoClicked(Button button)
        {
            mm.StartCoroutine(WaitForSoundToPlayNO());
            MetricsManagerScript.Trigger(Metrics.Event.ContinueNoClicked);
        }

        private void OnBackClicked(Button button)
        {
            mm.ChangeState(new MainMenu());
        }

        private IEnumerator WaitForSoundToPlayNO()
        {
            yield return new WaitForSeconds(0.05f);
            // Free-to-play builds and builds with one content go straight to the first content's
            // world map; otherwise the player picks an episode.
            if (SaveGameGlobals.Instance.isFreemium == 1 || EpisodesManager.Instance.ContentList.Count == 1)
            {
                EpisodesManager.Instance.SelectContent(EpisodesManager.Instance.ContentList[0]);
                ProgressManager.SetCurrentEpisode(EpisodesManager.Instance.SelectedContent.ProductIdentifier);
                LoadLevelHelper.LoadWorldMap();
            }
            else
            {
                mm.ChangeState(new Episodes());
            }
        }

        /// <summary>
        /// The position argument is replaced by positionofquestion, so this screen's question sits
        /// lower than the base one.
        /// </summary>
        public override GameObject CreateQuestion(Vector3 pos, string locale)
        {
            pos = positionofquestion;
            GameObject gameObject = new GameObject(locale);
            gameObject.transform.position = pos;
            TextLabel textLabel = gameObject.AddComponent<TextLabel>();
            textLabel.text = locale;
            textLabel.characterSize = 28;
            textLabel.textFromLocal = true;
            textLabel.textMeshPrefab = "Prefabs/MultiLineParagraphCenter";
            textLabel.material = AssetLoader.Load<Material>("GUI/RedLithosFontBlack");
            textLabel.font = AssetLoader.Load<Font>("GUI/LithosPro-Black");
            textLabel.color = textColor;
            textLabel.WrapText = true;
            textLabel.MaxWidth = 270f;
            textLabel.Recreate();
            return gameObject;
        }

        public override void EnterState(MenuManager mm)
        {
            title = "TITLE_MENU_CONTINUE";
            question = "CONTINUE_QUESTION";
            base.EnterState(mm);
            // The episode of the saved game is selected on entry, before any button is pressed.
            EpisodesManager.Instance.SelectContent(EpisodesManager.Instance.ContentList[SaveGameGlobals.Instance.CurrentProfile.GameStateEpisodeToLoad]);
            ProgressManager.SetCurrentEpisode(EpisodesManager.Instance.SelectedContent.ProductIdentifier);
            backButton = mm.CreateBackButton(OnBackClicked);
            TextLabel questionLabel = questionObject.GetComponent<TextLabel>();
            questionLabel.TextFromLocal = false;
            // "%%" becomes the saved level's number within its episode and "@@" a line break.
            questionLabel.Text = questionLabel.Text.Replace("%%", SaveGameGlobals.Instance.CurrentProfile.GameStateLevelToLoad.ToString());
            questionLabel.Text = questionLabel.Text.Replace("@@", "\n");
            questionLabel.TextFromLocal = true;
        }

        /// <summary>
        /// The base frees Yes, No and the question; the extra back button is freed here.
        /// </summary>
        public override void LeaveState(MenuManager mm)
        {
            base.LeaveState(mm);
            mm.DestroyButton(backButton);
            backButton = null;
        }

        public override void Update(MenuManager mm)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                mm.ChangeState(new MainMenu());
            }
        }
    }

    /// <summary>
    /// Main menu: play, profile, settings and extras rows, plus a buy button on row 4 in
    /// free-to-play builds. Play decides between new game, continue and purchase screens.
    /// </summary>
    private class MainMenu : State
    {
        private GameObject playButton;

        private GameObject extraButton;

        private GameObject profileButton;

        private GameObject settingsButton;

        private GameObject buybutton;

        private MenuManager mm;

        public MainMenu()
        {
        }

        private void OnPlayClicked(Button button)
        {
            mm.StartCoroutine(startPlay());
        }

        /// <summary>
        /// Waits 0.05 seconds, then chooses by two facts: whether the profile has a resumable save
        /// and whether a free-to-play player has completed level 8 or more.
        /// </summary>
        private IEnumerator startPlay()
        {
            yield return new WaitForSeconds(0.05f);
            // No resumable save: a new game starts.
            if (SaveGameGlobals.Instance.CurrentProfile.GameSaved == "None" || !SaveGameGlobals.Instance.CurrentProfile.IsValidResume)
            {
                if (SaveGameGlobals.Instance.isFreemium == 1)
                {
                    EpisodesManager.Instance.SelectContent(EpisodesManager.Instance.ContentList[0]);
                    ProgressManager.SetCurrentEpisode(EpisodesManager.Instance.SelectedContent.ProductIdentifier);
                    // A free-to-play player with 8 or more levels completed gets the purchase
                    // screen for the first content, marked as a first visit.
                    if (ProgressManager.HighestLevelCompleted >= 8)
                    {
                        mm.ChangeState(new EpisodeDetail(EpisodesManager.Instance.SelectedContent, new MainMenu(), true));
                        yield break;
                    }
                    // The ad channel or banner is hidden before the world map loads.
                    if (BlooBuzzChannelEnabled)
                    {
                        BlooBuzzChannelContainer.Enabled = false;
                    }
                    AdManagerScript.HideAd();
                    LoadLevelHelper.LoadWorldMap();
                }
                else if (EpisodesManager.Instance.ContentList.Count == 1)
                {
                    // With a single content there is nothing to choose, so its world map loads
                    // directly.
                    EpisodesManager.Instance.SelectContent(EpisodesManager.Instance.ContentList[0]);
                    ProgressManager.SetCurrentEpisode(EpisodesManager.Instance.SelectedContent.ProductIdentifier);
                    LoadLevelHelper.LoadWorldMap();
                }
                else
                {
                    // With several contents the player picks one on the episode screen.
                    if (BlooBuzzChannelEnabled)
                    {
                        BlooBuzzChannelContainer.Enabled = false;
                    }
                    AdManagerScript.HideAd();
                    mm.ChangeState(new Episodes());
                }
            }
            else if (SaveGameGlobals.Instance.isFreemium == 1 && ProgressManager.HighestLevelCompleted >= 8)
            {
                // A free-to-play player with a save and 8 or more levels completed also gets the
                // purchase screen, not as a first visit, which offers a demo button.
                EpisodesManager.Instance.SelectContent(EpisodesManager.Instance.ContentList[0]);
                ProgressManager.SetCurrentEpisode(EpisodesManager.Instance.SelectedContent.ProductIdentifier);
                mm.ChangeState(new EpisodeDetail(EpisodesManager.Instance.SelectedContent, new MainMenu(), false));
            }
            else
            {
                // In every other case with a save, the player is asked whether to continue.
                if (BlooBuzzChannelEnabled)
                {
                    BlooBuzzChannelContainer.Enabled = false;
                }
                AdManagerScript.HideAd();
                mm.ChangeState(new ContinueConfirm());
            }
        }

        private void OnExtraClicked(Button button)
        {
            // The running ad is stopped before leaving the main menu.
            LORVOZAAdBinding.Stop();
            mm.ChangeState(new Extra());
        }

        private void OnProfileClicked(Button button)
        {
            LORVOZAAdBinding.Stop();
            mm.ChangeState(new Profile());
        }

        private void OnQuitClicked(Button button)
        {
            mm.ChangeState(new QuitConfirm());
        }

        private void OnSettingsClicked(Button button)
        {
            MetricsManagerScript.Trigger(Metrics.Event.SettingClicked);
            LORVOZAAdBinding.Stop();
            mm.ChangeState(new Settings());
        }

        /// <summary>
        /// Waits until the end of the frame before showing the thank-you screen for the first
        /// content.
        /// </summary>
        private static IEnumerator ReloadLater(MenuManager mm)
        {
            yield return new WaitForEndOfFrame();
            mm.ChangeState(new ThanksForPurchasing(true, EpisodesManager.Instance.ContentList[0]));
        }

        /// <summary>
        /// Handed to the buy button's component as its reload delegate.
        /// </summary>
        private void Reload()
        {
            mm.StartCoroutine(ReloadLater(mm));
        }

        public void EnterState(MenuManager mm)
        {
            // Loads the modal screen asset without creating it.
            AssetLoader.Load<UnityEngine.Object>("ModalScreen");
            // Ads are started both at the beginning and at the end of entry.
            mm.StartAdIfRequired();
            MetricsManagerScript.Trigger(Metrics.Event.MainMenuShown);
            // Creates one achievement manager object on non-desktop platforms when none exists.
            if (!PlatformConfig.IsPCMac && GameObject.Find("AchievementManager") == null)
            {
                new GameObject("AchievementManager", typeof(AchievementManager));
            }
            this.mm = mm;
            mm.SetTitle("TITLE_MENU_MAIN");
            int index = 0;
            // Rows 0 to 3 in order; the buy button, when present, takes row 4.
            playButton = mm.CreateButton(mm.ButtonPositions[index++], "PLAY", new Button.ButtonEmptyDelegate(OnPlayClicked));
            profileButton = mm.CreateButton(mm.ButtonPositions[index++], "CHANGE_PROFILE", new Button.ButtonEmptyDelegate(OnProfileClicked));
            settingsButton = mm.CreateButton(mm.ButtonPositions[index++], "SETTINGS", new Button.ButtonEmptyDelegate(OnSettingsClicked));
            extraButton = mm.CreateButton(mm.ButtonPositions[index++], "EXTRAS", new Button.ButtonEmptyDelegate(OnExtraClicked));
            if (SaveGameGlobals.Instance.isFreemium == 1)
            {
                // The buy button gets no click handler here; the EpisodeButton component added to
                // it handles the purchase for the first content.
                buybutton = mm.CreateBuyItNowButton(mm.ButtonPositions[index++], "BUY", null);
                EpisodeButton episodeButton = CreateEpisodeButton(buybutton);
                episodeButton.gamecontent = EpisodesManager.Instance.ContentList[0];
                episodeButton.reloadDelegate = Reload;
                episodeButton.Init();
            }
            // Every entry subscribes and LeaveState unsubscribes, so the handlers are attached
            // only while the main menu is shown.
            GameCenterManager.playerAuthenticated += GameCenterPlayerAuthenticated;
            GameCenterManager.playerFailedToAuthenticate += GameCenterPlayerFailedToAuthenticate;
            // Sign-in is attempted automatically only when Game Center is available, the player is
            // not signed in, has not opted out, the network is up, and the build is not the demo
            // build.
            if (GameCenterBinding.isGameCenterAvailable() && !GameCenterBinding.isPlayerAuthenticated() && SaveGameGlobals.Instance.PlayerWantsGameCenter == 1 && NetworkUtils.isNetworkAvailable() && !LORVOZAConfig.AppleDemoBuild)
            {
                GameCenterBinding.authenticateLocalPlayer();
            }
            mm.StartAdIfRequired();
        }

        private static EpisodeButton CreateEpisodeButton(GameObject obj)
        {
            return obj.AddComponent<EpisodeButtonAndroid>();
        }

        private void SetEnabled(bool enabled)
        {
            playButton.GetComponent<Button>().SetEnabled(enabled);
            profileButton.GetComponent<Button>().SetEnabled(enabled);
            settingsButton.GetComponent<Button>().SetEnabled(enabled);
            extraButton.GetComponent<Button>().SetEnabled(enabled);
        }

        public void Update(MenuManager mm)
        {
            // Escape opens the quit prompt, unless a modal screen is already open.
            if (Input.GetKeyDown(KeyCode.Escape) && GameObject.Find("ModalScreen") == null)
            {
                GameObject modalObject = UnityEngine.Object.Instantiate(AssetLoader.Load<UnityEngine.Object>("ModalScreen")) as GameObject;
                ModalScreen modalScreen = modalObject.GetComponent<ModalScreen>();
                modalScreen.SetScreen(ModalScreen.ScreenType.AskForQuit);
            }
        }

        /// <summary>
        /// A successful sign-in records that the player wants Game Center, so later visits sign in
        /// automatically.
        /// </summary>
        private void GameCenterPlayerAuthenticated()
        {
            SaveGameGlobals.Instance.PlayerWantsGameCenter = 1;
            SaveGameGlobals.Instance.Save();
        }

        /// <summary>
        /// A failed sign-in records an opt-out, so later main-menu visits no longer try
        /// automatically.
        /// </summary>
        private void GameCenterPlayerFailedToAuthenticate(string error)
        {
            SaveGameGlobals.Instance.PlayerWantsGameCenter = 0;
            SaveGameGlobals.Instance.Save();
        }

        public void OnGui(MenuManager eh)
        {
        }

        public void OnHitByRayCast(MenuManager eh)
        {
        }

        public void LeaveState(MenuManager mm)
        {
            mm.DestroyButton(playButton);
            playButton = null;
            mm.DestroyButton(extraButton);
            extraButton = null;
            mm.DestroyButton(profileButton);
            profileButton = null;
            mm.DestroyButton(settingsButton);
            settingsButton = null;
            // Null outside free-to-play builds, which DestroyButton accepts.
            mm.DestroyButton(buybutton);
            buybutton = null;
            GameCenterManager.playerAuthenticated -= GameCenterPlayerAuthenticated;
            GameCenterManager.playerFailedToAuthenticate -= GameCenterPlayerFailedToAuthenticate;
        }
    }

    /// <summary>
    /// Reports corrupted save data and lists the affected profiles by name; each corrupted part is
    /// saved again on entry.
    /// </summary>
    private class CorruptedWarning : State
    {
        protected GameObject messageObject;

        private GameObject yesButton;

        protected MenuManager mm;

        /// <summary>
        /// Protected so a derived screen could reuse it.
        /// </summary>
        protected readonly Vector3 messagePosition = new Vector3(747f, -324f, -800f);

        public CorruptedWarning()
        {
        }

        /// <summary>
        /// Without a current profile the player must name one first; otherwise the main menu
        /// follows.
        /// </summary>
        private void OnYesClicked(Button button)
        {
            if (SaveGameGlobals.Instance.CurrentProfile == null)
            {
                mm.ChangeState(new EnterName(SaveGameGlobals.Instance.CurrentProfileIndex));
            }
            else
            {
                mm.ChangeState(new MainMenu());
            }
        }

        /// <summary>
        /// Builds the message from the localized text, an empty line, then one quoted profile name
        /// per line.
        /// </summary>
        private GameObject CreateMessage(Vector3 pos, string locale, IList<string> corruptProfiles)
        {
            GameObject gameObject = new GameObject(locale);
            gameObject.transform.position = pos;
            TextLabel textLabel = gameObject.AddComponent<TextLabel>();
            StringSizePair localizedText = LocalizationManager.GetLocalizedText(locale);
            textLabel.text = localizedText.str + "\n";
            foreach (string corruptProfile in corruptProfiles)
            {
                textLabel.text = textLabel.text + "\n\"" + corruptProfile + "\"";
            }
            textLabel.characterSize = localizedText.fontSize;
            textLabel.textFromLocal = false;
            textLabel.textMeshPrefab = "Prefabs/MultiLineParagraphCenter";
            textLabel.material = AssetLoader.Load<Material>("GUI/RedLithosFontBlack");
            textLabel.font = AssetLoader.Load<Font>("GUI/LithosPro-Black");
            textLabel.color = textColor;
            textLabel.WrapText = true;
            textLabel.MaxWidth = 270f;
            textLabel.Recreate();
            return gameObject;
        }

        /// <summary>
        /// Finds which parts are corrupted, saves each one again, and builds the message key from
        /// what was found.
        /// </summary>
        public virtual void EnterState(MenuManager mm)
        {
            this.mm = mm;
            mm.SetTitle("TITLE_MENU_CORRUPT");
            bool globalCorrupted = false;
            List<string> corruptProfiles = new List<string>();
            if (SaveGameGlobals.Instance.IsCorrupted)
            {
                globalCorrupted = true;
                // Saving writes the global data back out, so the warning is not raised again for
                // it.
                SaveGameGlobals.Instance.Save();
            }
            foreach (SaveGameProfile profile in SaveGameGlobals.Instance.Profiles.Values)
            {
                bool profileCorrupted = false;
                if (profile.IsCorrupted)
                {
                    profileCorrupted = true;
                    profile.Save();
                }
                // A profile counts as corrupted if it or any of its episodes is, and each
                // corrupted episode is saved again.
                foreach (SaveGameProfileEpisode episode in profile.Episodes.Values)
                {
                    if (episode.IsCorrupted)
                    {
                        profileCorrupted = true;
                        episode.Save();
                    }
                }
                if (profileCorrupted)
                {
                    corruptProfiles.Add(profile.ProfileName);
                }
            }
            // The key grows with what was found: global and profile corruption give
            // "SAVE_ERROR_GLOBAL_PROFILE", profile only gives "SAVE_ERROR_PROFILE".
            string messageKey = "SAVE_ERROR";
            if (globalCorrupted)
            {
                messageKey += "_GLOBAL";
            }
            if (corruptProfiles.Count > 0)
            {
                messageKey += "_PROFILE";
            }
            messageObject = CreateMessage(messagePosition, messageKey, corruptProfiles);
            yesButton = mm.CreateButton(mm.ButtonPositions[4], "OK", new Button.ButtonEmptyDelegate(OnYesClicked));
        }

        public void Update(MenuManager mm)
        {
            // Enter and keypad Enter act as the OK button.
            if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
            {
                OnYesClicked(yesButton.GetComponent<Button>());
            }
        }

        public void OnGui(MenuManager eh)
        {
        }

        public void OnHitByRayCast(MenuManager eh)
        {
        }

        public void LeaveState(MenuManager mm)
        {
            mm.DestroyButton(yesButton);
            yesButton = null;
            UnityEngine.Object.Destroy(messageObject);
        }
    }

    /// <summary>
    /// Tells the player that the current profile cannot be deleted; OK and Escape return to the
    /// profile list.
    /// </summary>
    private class CannotDeleteProfile : State
    {
        protected GameObject messageObject;

        private GameObject okButton;

        protected MenuManager mm;

        protected string title = string.Empty;

        protected string message = string.Empty;

        protected string param = string.Empty;

        /// <summary>
        /// Protected so a derived screen could reuse it.
        /// </summary>
        protected Vector3 messagePosition = new Vector3(742f, -242f, -800f);

        public CannotDeleteProfile()
        {
        }

        protected void OnOkClicked(Button button)
        {
            mm.ChangeState(new Profile());
        }

        /// <summary>
        /// Stores the key with textFromLocal on, so the label shows the localized text at size 28.
        /// </summary>
        private GameObject CreateMessage(Vector3 pos, string locale)
        {
            GameObject labelObject = new GameObject(locale);
            labelObject.transform.position = pos;
            TextLabel textLabel = labelObject.AddComponent<TextLabel>();
            textLabel.text = locale;
            textLabel.characterSize = 28;
            textLabel.textFromLocal = true;
            textLabel.textMeshPrefab = "Prefabs/MultiLineParagraphCenter";
            textLabel.material = AssetLoader.Load<Material>("GUI/RedLithosFontBlack");
            textLabel.font = AssetLoader.Load<Font>("GUI/LithosPro-Black");
            textLabel.color = textColor;
            textLabel.WrapText = true;
            textLabel.MaxWidth = 270f;
            textLabel.Recreate();
            return labelObject;
        }

        public virtual void EnterState(MenuManager mm)
        {
            this.mm = mm;
            mm.SetTitle("TITLE_MENU_PROFILES");
            messageObject = CreateMessage(messagePosition, "CANNOT_DELETE_PROFILE");
            // The OK button has its own fixed position, not a row of ButtonPositions.
            okButton = mm.CreateButton(new Vector2(617f, 414f), "OK", new Button.ButtonEmptyDelegate(OnOkClicked));
        }

        public void Update(MenuManager mm)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                mm.ChangeState(new Profile());
            }
        }

        public void OnGui(MenuManager eh)
        {
        }

        public void OnHitByRayCast(MenuManager eh)
        {
        }

        public void LeaveState(MenuManager mm)
        {
            mm.DestroyButton(okButton);
            okButton = null;
            UnityEngine.Object.Destroy(messageObject);
        }
    }

    /// <summary>
    /// Rating prompt over its own background; the menu's 3D objects are hidden while it shows. Rate
    /// opens the store page, and both buttons and Escape return to the state passed in.
    /// </summary>
    public class RateScreen : State
    {
        private MenuManager mm;

        private GameObject ratebutton;

        private GameObject backbutton;

        private GameObject bg;

        /// <summary>
        /// The state object to return to; it is entered again as given, so it must be one that can
        /// be entered again.
        /// </summary>
        private State backstate;

        private TextLabel text;

        private bool setbuttonvisiblefalse;

        public RateScreen(State back)
        {
            backstate = back;
        }

        /// <summary>
        /// Opens the store page for this app's bundle, records the rating, and goes back.
        /// </summary>
        private void OnRateClicked(Button button)
        {
            // The market: URI opens the Android store page for the app's bundle identifier.
            Application.OpenURL("market://details?id=" + AndroidUtils.BundleIdentifier);
            FlurryLibBinding.LogEvent("RatePrompt_Shown");
            MetricsManagerScript.Trigger(Metrics.Event.RatePromptWillOpenMarket);
            // Saved at once; CreateAndroidButtons reads it only at Start, so the corner rate
            // button stays until the menu is built again.
            SaveGameGlobals.Instance.HasRatedGame = 1;
            SaveGameGlobals.Instance.Save();
            // The state change happens before the rating binding is told about the click.
            mm.ChangeState(backstate);
            LORVOZARatingBinding.RateNowButton();
        }

        private void OnBackClicked(Button button)
        {
            mm.ChangeState(backstate);
        }

        public void EnterState(MenuManager mm)
        {
            this.mm = mm;
            mm.SetTitle(string.Empty);
            bg = UnityEngine.Object.Instantiate(AssetLoader.Load<GameObject>("Prefabs/Background_Rating")) as GameObject;
            bg.transform.position = new Vector3(512f, -512f, -850f);
            // Hides the menu's own 3D objects so only the rating background and its text show.
            mm.ToggleMenuAssets(false);
            CreateText();
            // The buttons are moved to z -870, in front of the background placed at z -850.
            ratebutton = mm.CreateBuyItNowButton(new Vector2(610f, 500f), "RATE_NOW", new Button.ButtonEmptyDelegate(OnRateClicked));
            ratebutton.GetComponent<Button>().SetZ(-870f);
            backbutton = mm.CreateMediumButton(new Vector2(646f, 608f), "RETURN_TO_MENU", new Button.ButtonEmptyDelegate(OnBackClicked));
            backbutton.GetComponent<Button>().SetZ(-870f);
            // The ad channel is switched off while this screen shows and back on in LeaveState.
            if (BlooBuzzChannelEnabled)
            {
                BlooBuzzChannelContainer.Enabled = false;
            }
        }

        /// <summary>
        /// The LORVOZA buttons are hidden once, on the first Update rather than in EnterState.
        /// LeaveState shows them again.
        /// </summary>
        public void Update(MenuManager mm)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // Escape returns to the given state.
                mm.ChangeState(backstate);
            }
            if (!setbuttonvisiblefalse)
            {
                mm.SetLORVOZAButtonsVisible(false);
                setbuttonvisiblefalse = true;
            }
        }

        public void OnGui(MenuManager eh)
        {
        }

        public void OnHitByRayCast(MenuManager eh)
        {
        }

        /// <summary>
        /// Restores the ad channel, frees all objects, shows the corner buttons and the menu
        /// assets.
        /// </summary>
        public void LeaveState(MenuManager mm)
        {
            if (BlooBuzzChannelEnabled)
            {
                BlooBuzzChannelContainer.Enabled = true;
            }
            mm.DestroyButton(ratebutton);
            ratebutton = null;
            mm.DestroyButton(backbutton);
            backbutton = null;
            RemoveText();
            UnityEngine.Object.Destroy(bg);
            mm.SetLORVOZAButtonsVisible(true);
            mm.ToggleMenuAssets(true);
            // The corner buttons are shown once more after a yield, in addition to the call just
            // above.
            mm.StartCoroutine(mm.invalidateLORVOZAButtons());
        }

        /// <summary>
        /// Text block in front of the background, wrapped at 240 units and aligned top left.
        /// </summary>
        private void CreateText()
        {
            GameObject textObject = new GameObject("Text");
            textObject.transform.position = new Vector3(638f, -350f, -870f);
            text = textObject.AddComponent<TextLabel>();
            text.text = LocalizationManager.GetLocalizedText("RATE_SCREEN_TEXT").str;
            text.characterSize = LocalizationManager.GetLocalizedText("RATE_SCREEN_TEXT").fontSize;
            text.textFromLocal = false;
            text.textMeshPrefab = "Prefabs/MultiLineParagraphTopLeft";
            text.material = AssetLoader.Load<Material>("GUI/RedLithosFontBlack");
            text.font = AssetLoader.Load<Font>("GUI/LithosPro-Black");
            text.color = textColor;
            text.WrapText = true;
            text.MaxWidth = 240f;
            text.Recreate();
        }

        private void RemoveText()
        {
            UnityEngine.Object.Destroy(text.gameObject);
        }
    }

    /// <summary>
    /// Thank-you screen after a purchase. Continue goes to the main menu when opened from there,
    /// otherwise to the world map of the purchased content.
    /// </summary>
    public class ThanksForPurchasing : State
    {
        private MenuManager mm;

        private GameObject titleObj;

        private GameObject backbutton;

        private GameObject bg;

        private TextLabel text;

        private bool setbuttonvisiblefalse;

        private bool fromMainMenu;

        /// <summary>
        /// The content just bought, selected when the player continues to its world map.
        /// </summary>
        private EpisodesManager.GameContent gameContent;

        public ThanksForPurchasing(bool fromMainMenu, EpisodesManager.GameContent gameContent)
        {
            this.fromMainMenu = fromMainMenu;
            this.gameContent = gameContent;
        }

        /// <summary>
        /// From the main menu the player simply returns there; otherwise the bought content is
        /// selected and its world map loads.
        /// </summary>
        private void OnBackClicked(Button button)
        {
            if (fromMainMenu)
            {
                mm.ChangeState(new MainMenu());
                return;
            }
            EpisodesManager.Instance.SelectContent(gameContent);
            ProgressManager.SetCurrentEpisode(EpisodesManager.Instance.SelectedContent.ProductIdentifier);
            LoadLevelHelper.LoadWorldMap();
        }

        /// <summary>
        /// Builds its title, background and text in front of the hidden menu assets, with one
        /// continue button at z -870.
        /// </summary>
        public void EnterState(MenuManager mm)
        {
            this.mm = mm;
            CreateTitle();
            mm.SetTitle(string.Empty);
            // The purchase background with index 0 is used whatever content was bought.
            bg = UnityEngine.Object.Instantiate(AssetLoader.Load<GameObject>("Prefabs/Background_Purchase_0")) as GameObject;
            bg.transform.position = new Vector3(512f, -512f, -850f);
            mm.ToggleMenuAssets(false);
            CreateText();
            backbutton = mm.CreateButton(new Vector2(595f, 456f), "TITLE_MENU_CONTINUE", new Button.ButtonEmptyDelegate(OnBackClicked));
            backbutton.GetComponent<Button>().SetZ(-870f);
        }

        private void CreateTitle()
        {
            titleObj = new GameObject("TitleRating");
            titleObj.transform.position = new Vector3(720f, -112f, -870f);
            TextLabel textLabel = titleObj.AddComponent<TextLabel>();
            StringSizePair localizedText = LocalizationManager.GetLocalizedText("PURCHASE_TITLE");
            textLabel.text = localizedText.str;
            textLabel.characterSize = localizedText.fontSize;
            textLabel.textFromLocal = false;
            textLabel.textMeshPrefab = "Prefabs/ButtonText";
            textLabel.material = AssetLoader.Load<Material>("GUI/RedLithosFontBlack");
            textLabel.font = AssetLoader.Load<Font>("GUI/LithosPro-Black");
            textLabel.color = textColor;
            textLabel.WrapText = false;
            textLabel.MaxWidth = 0f;
            textLabel.Recreate();
        }

        /// <summary>
        /// The corner buttons are hidden once, on the first Update after entry.
        /// </summary>
        public void Update(MenuManager mm)
        {
            if (!setbuttonvisiblefalse)
            {
                mm.SetLORVOZAButtonsVisible(false);
                setbuttonvisiblefalse = true;
            }
        }

        public void OnGui(MenuManager eh)
        {
        }

        public void OnHitByRayCast(MenuManager eh)
        {
        }

        /// <summary>
        /// Frees its objects and shows the menu assets and corner buttons again.
        /// </summary>
        public void LeaveState(MenuManager mm)
        {
            mm.DestroyButton(backbutton);
            backbutton = null;
            RemoveText();
            UnityEngine.Object.Destroy(bg);
            mm.SetLORVOZAButtonsVisible(true);
            mm.ToggleMenuAssets(true);
            mm.StartCoroutine(mm.invalidateLORVOZAButtons());
            UnityEngine.Object.Destroy(titleObj);
        }

        /// <summary>
        /// Text block wrapped at 250 units and aligned top left.
        /// </summary>
        private void CreateText()
        {
            GameObject textObject = new GameObject("Text");
            textObject.transform.position = new Vector3(606f, -174f, -870f);
            text = textObject.AddComponent<TextLabel>();
            text.text = LocalizationManager.GetLocalizedText("PURCHASE_THANKS").str;
            text.characterSize = LocalizationManager.GetLocalizedText("PURCHASE_THANKS").fontSize;
            text.textFromLocal = false;
            text.textMeshPrefab = "Prefabs/MultiLineParagraphTopLeft";
            text.material = AssetLoader.Load<Material>("GUI/RedLithosFontBlack");
            text.font = AssetLoader.Load<Font>("GUI/LithosPro-Black");
            text.color = textColor;
            text.WrapText = true;
            text.MaxWidth = 250f;
            text.Recreate();
        }

        private void RemoveText()
        {
            UnityEngine.Object.Destroy(text.gameObject);
        }
    }

    /// <summary>
    /// Purchase screen for one content: buy, restore an earlier purchase, and either play the demo
    /// or return. A restore runs in the background with a 15 second limit; its result is handled in
    /// Update.
    /// </summary>
    private class EpisodeDetail : State
    {
        /// <summary>
        /// Outcome of a restore attempt, read and reset by Update.
        /// </summary>
        private enum RestorationStatus
        {
            None,
            Restored,
            Failed
        }

        private GameObject titleObj;

        private TextLabel text;

        private GameObject profilelabel;

        private GameObject bg;

        private EpisodesManager.GameContent dlc;

        private State backmenu;

        /// <summary>
        /// Set by the restore callbacks or by the timeout; Update acts on anything other than None
        /// and resets it.
        /// </summary>
        private RestorationStatus restorationCompleted;

        /// <summary>
        /// Measures how long a restore has been waiting; it is advanced in Update.
        /// </summary>
        private Timer restorationTimer;

        /// <summary>
        /// True when the screen opens by itself after the free levels run out; it hides the demo
        /// button.
        /// </summary>
        private bool firstTime;

        private GameObject buyButton;

        private GameObject alreadyPurchasedButton;

        private GameObject exitButton;

        private MenuManager mm;

        private EpisodeDetail()
        {
        }

        /// <summary>
        /// Entering the purchase screen as a first visit is recorded on the profile and saved at
        /// once.
        /// </summary>
        public EpisodeDetail(EpisodesManager.GameContent dlc, State back, bool firstTime)
        {
            backmenu = back;
            this.dlc = dlc;
            this.firstTime = firstTime;
            if (firstTime)
            {
                SaveGameGlobals.Instance.CurrentProfile.WentToPurchaseScreen = true;
                SaveGameGlobals.Instance.CurrentProfile.Save();
            }
        }

        private void OnBackClicked(Button button)
        {
            // Returns to the state given at construction.
            mm.ChangeState(backmenu);
        }

        private void CreateTitle()
        {
            titleObj = new GameObject("TitleRating");
            titleObj.transform.position = new Vector3(720f, -112f, -870f);
            TextLabel textLabel = titleObj.AddComponent<TextLabel>();
            StringSizePair localizedText = LocalizationManager.GetLocalizedText("PURCHASE_TITLE");
            textLabel.text = localizedText.str;
            textLabel.characterSize = localizedText.fontSize;
            textLabel.textFromLocal = false;
            textLabel.textMeshPrefab = "Prefabs/ButtonText";
            textLabel.material = AssetLoader.Load<Material>("GUI/RedLithosFontBlack");
            textLabel.font = AssetLoader.Load<Font>("GUI/LithosPro-Black");
            textLabel.color = textColor;
            textLabel.WrapText = false;
            textLabel.MaxWidth = 0f;
            textLabel.Recreate();
        }

        /// <summary>
        /// On a device, asks the store to restore past transactions, shows a busy indicator and
        /// disables the buttons until Update sees a result or the 15 second limit passes.
        /// </summary>
        private void OnAlreadyPurchasedClicked(Button button)
        {
            if (!Application.isEditor)
            {
                // The timer restarts from zero for each attempt.
                restorationTimer.resetTime();
                restorationTimer.startTime();
                IABAndroidManager.transactionsRestoredEvent += TransactionRestorationSucceeded;
                IABAndroidManager.transactionRestoreFailedEvent += TransactionRestorationFailed;
                IABAndroid.restoreTransactions();
                EtceteraWrapper.showActivityView(LocalizationManager.GetLocalizedText("ACTIVITY_VIEW").str);
                SetButtonsEnable(enable: false);
            }
            else
            {
                // In the editor there is no store, so the content is marked as bought directly and
                // the screen is rebuilt.
                SaveGameGlobals.Instance.DLCPurchased[dlc.SaveGameIndex] = 1;
                SaveGameGlobals.Instance.Save();
                Reload();
            }
        }

        /// <summary>
        /// Without a resumable save the first content's world map loads; with one, the player is
        /// asked whether to continue.
        /// </summary>
        private void OnPlayDemoClicked(Button button)
        {
            if (SaveGameGlobals.Instance.CurrentProfile.GameSaved == "None" || !SaveGameGlobals.Instance.CurrentProfile.IsValidResume)
            {
                EpisodesManager.Instance.SelectContent(EpisodesManager.Instance.ContentList[0]);
                ProgressManager.SetCurrentEpisode(EpisodesManager.Instance.SelectedContent.ProductIdentifier);
                LoadLevelHelper.LoadWorldMap();
            }
            else
            {
                mm.ChangeState(new ContinueConfirm());
            }
        }

        /// <summary>
        /// Hides ads, the corner buttons, the menu assets and the title, then builds the purchase
        /// layout in front of a content-specific background.
        /// </summary>
        public void EnterState(MenuManager mm)
        {
            if (MenuManager.BlooBuzzChannelEnabled)
            {
                BlooBuzzChannelContainer.Enabled = false;
            }
            AdManagerScript.HideAd();
            // The offsets move every button 20 right and 20 down: buy at (595, 366), restore at
            // (595, 456) and the third button at (595, 524).
            float offsetX = 20f;
            float offsetY = 20f;
            this.mm = mm;
            restorationTimer = new global::Timer();
            CreateText();
            // The background is chosen by save index, e.g. index 1 loads
            // "Prefabs/Background_Purchase_1".
            bg = (UnityEngine.Object.Instantiate(AssetLoader.Load<GameObject>("Prefabs/Background_Purchase_" + dlc.SaveGameIndex)) as GameObject);
            bg.transform.position = new Vector3(512f, -512f, -850f);
            mm.SetLORVOZAButtonsVisible(false);
            mm.ToggleMenuAssets(false);
            mm.SetTitle(string.Empty);
            CreateTitle();
            // Found by the name given in CreateProfileLabel; Update hides its renderer every
            // frame.
            profilelabel = GameObject.Find("ProfileLabel");
            // The buy button has no click handler of its own; the EpisodeButton component added to
            // it handles the purchase for this content and calls Reload afterwards.
            buyButton = mm.CreateBuyItNowButton(new Vector2(575f + offsetX, 346f + offsetY), LocalizationManager.GetLocalizedText("BUY"), null);
            EpisodeButton episodeButton = CreateEpisodeButton(buyButton);
            episodeButton.gamecontent = dlc;
            episodeButton.reloadDelegate = Reload;
            alreadyPurchasedButton = mm.CreateButton(new Vector2(575f + offsetX, 436f + offsetY), "ALREADY_PURCHASED", new Button.ButtonEmptyDelegate(OnAlreadyPurchasedClicked));
            Vector2 position = new Vector2(575f + offsetX, 504f + offsetY);
            // The demo button is offered only for the first content and only when the screen was
            // not opened as a first visit.
            if (dlc.SaveGameIndex == 0 && !firstTime)
            {
                StringSizePair localizedText = LocalizationManager.GetLocalizedText("PLAY_DEMO");
                // The demo text's {0} is filled with 8, the level count the main menu uses to send
                // free-to-play players here.
                localizedText.str = string.Format(localizedText.str, 8);
                exitButton = mm.CreateBigButton(position, localizedText, new Button.ButtonEmptyDelegate(OnPlayDemoClicked));
            }
            else
            {
                exitButton = mm.CreateButton(position, "MAIN_MENU", new Button.ButtonEmptyDelegate(OnBackClicked));
            }
            float buttonZ = -870f;
            buyButton.GetComponent<Button>().SetZ(buttonZ);
            alreadyPurchasedButton.GetComponent<Button>().SetZ(buttonZ);
            exitButton.GetComponent<Button>().SetZ(buttonZ);
            // The purchase component is given the restore and exit buttons as well, before Init.
            episodeButton.buttons.Add(alreadyPurchasedButton.GetComponent<Button>());
            episodeButton.buttons.Add(exitButton.GetComponent<Button>());
            episodeButton.Init();
            // Runs Update once so the profile label is hidden on the very first frame.
            Update(mm);
        }

        private static EpisodeButton CreateEpisodeButton(GameObject buttonObject)
        {
            return buttonObject.AddComponent<EpisodeButtonAndroid>();
        }

        /// <summary>
        /// Waits until the end of the frame, then rebuilds the screen as a new instance for the
        /// same content and back state, no longer as a first visit.
        /// </summary>
        private IEnumerator DoReload()
        {
            yield return new WaitForEndOfFrame();
            mm.ChangeState(new EpisodeDetail(dlc, backmenu, firstTime: false));
        }

        public void Reload()
        {
            mm.StartCoroutine(DoReload());
        }

        /// <summary>
        /// Escape returns to the main menu, not to the back state. Otherwise it keeps the profile
        /// label hidden, enforces the restore time limit, and handles a finished restore once.
        /// </summary>
        public void Update(MenuManager mm)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                mm.ChangeState(new MainMenu());
                return;
            }
            // Done every frame, so the label stays hidden even if something else enables its
            // renderer.
            profilelabel.GetComponentInChildren<Renderer>().enabled = false;
            restorationTimer.Update();
            // After more than 15 seconds without a callback the attempt counts as failed and the
            // failure alert is shown.
            if (restorationTimer.getTime() > 15f)
            {
                restorationTimer.stopTime();
                restorationTimer.resetTime();
                restorationCompleted = RestorationStatus.Failed;
                EtceteraWrapper.showAlertWithTitleMessageAndButton(LocalizationManager.GetLocalizedText("ALREADY_PURCHASED_FAILED_TITLE").str, LocalizationManager.GetLocalizedText("ALREADY_PURCHASED_FAILED_BODY").str, LocalizationManager.GetLocalizedText("ALREADY_PURCHASED_FAILED_BUTTON").str);
            }
            // Nothing else to do until a restore finishes.
            if (restorationCompleted == RestorationStatus.None)
            {
                return;
            }
            // Reset first, so the rest runs only once per result.
            restorationCompleted = RestorationStatus.None;
            EtceteraWrapper.hideActivityView();
            SetButtonsEnable(enable: true);
            restorationTimer.stopTime();
            IABAndroidManager.transactionsRestoredEvent -= TransactionRestorationSucceeded;
            IABAndroidManager.transactionRestoreFailedEvent -= TransactionRestorationFailed;
            // The alert depends on whether this content is now marked as bought, not on which
            // callback fired.
            if (SaveGameGlobals.Instance.DLCPurchased[dlc.SaveGameIndex] == 1)
            {
                EtceteraWrapper.showAlertWithTitleMessageAndButton(LocalizationManager.GetLocalizedText("ALREADY_PURCHASED_SUCCESS_TITLE").str, LocalizationManager.GetLocalizedText("ALREADY_PURCHASED_SUCCESS_BODY").str, LocalizationManager.GetLocalizedText("ALREADY_PURCHASED_SUCCESS_BUTTON").str);
            }
            else
            {
                EtceteraWrapper.showAlertWithTitleMessageAndButton(LocalizationManager.GetLocalizedText("ALREADY_PURCHASED_FAILED_TITLE").str, LocalizationManager.GetLocalizedText("ALREADY_PURCHASED_FAILED_BODY").str, LocalizationManager.GetLocalizedText("ALREADY_PURCHASED_FAILED_BUTTON").str);
            }
        }

        public void OnGui(MenuManager eh)
        {
        }

        public void OnHitByRayCast(MenuManager eh)
        {
        }

        /// <summary>
        /// Frees the buttons, background and text, and restores the menu assets and corner buttons.
        /// </summary>
        public void LeaveState(MenuManager mm)
        {
            mm.DestroyButton(buyButton);
            buyButton = null;
            mm.DestroyButton(exitButton);
            exitButton = null;
            mm.DestroyButton(alreadyPurchasedButton);
            alreadyPurchasedButton = null;
            UnityEngine.Object.Destroy(bg);
            RemoveText();
            mm.ToggleMenuAssets(true);
            mm.SetLORVOZAButtonsVisible(true);
            // A restore still pending is given up, with its activity view.
            EtceteraWrapper.hideActivityView();
            IABAndroidManager.transactionsRestoredEvent -= TransactionRestorationSucceeded;
            IABAndroidManager.transactionRestoreFailedEvent -= TransactionRestorationFailed;
            // Rescans the saved store transactions so a purchase finished on this screen is marked
            // in the save data.
            MenuManager.RestorePurchases();
            UnityEngine.Object.Destroy(titleObj);
        }

        private void productListReceived(List<StoreKitProduct> productList)
        {
            foreach (StoreKitProduct product in productList)
            {
                if (product.productIdentifier == dlc.ProductIdentifier)
                {
                }
            }
        }

        /// <summary>
        /// Enables or disables the three purchase buttons together while a restore is pending.
        /// </summary>
        private void SetButtonsEnable(bool enable)
        {
            buyButton.GetComponent<Button>().SetEnabled(enable);
            alreadyPurchasedButton.GetComponent<Button>().SetEnabled(enable);
            exitButton.GetComponent<Button>().SetEnabled(enable);
        }

        /// <summary>
        /// The callback only hides the indicator and records the result; Update does the rest on a
        /// later frame.
        /// </summary>
        private void TransactionRestorationSucceeded()
        {
            EtceteraWrapper.hideActivityView();
            restorationCompleted = RestorationStatus.Restored;
        }

        /// <summary>
        /// Shows the store's error text in an alert and records the failure for Update.
        /// </summary>
        private void TransactionRestorationFailed(string error)
        {
            EtceteraWrapper.hideActivityView();
            EtceteraWrapper.showAlertWithTitleMessageAndButton(LocalizationManager.GetLocalizedText("ALREADY_PURCHASED_FAILED_TITLE").str, error, LocalizationManager.GetLocalizedText("OK").str);
            restorationCompleted = RestorationStatus.Failed;
        }

        /// <summary>
        /// Text by content: save index 0 uses "BUY_TEXT", index 1 uses "BUY_TEXT_DLC1", and any
        /// other index logs an error and leaves the label text empty.
        /// </summary>
        private void CreateText()
        {
            GameObject textObject = new GameObject("Text");
            textObject.transform.position = new Vector3(606f, -174f, -870f);
            text = textObject.AddComponent<TextLabel>();
            if (dlc.SaveGameIndex == 0)
            {
                text.text = LocalizationManager.GetLocalizedText("BUY_TEXT").str;
                text.characterSize = LocalizationManager.GetLocalizedText("BUY_TEXT").fontSize;
            }
            else if (dlc.SaveGameIndex == 1)
            {
                text.text = LocalizationManager.GetLocalizedText("BUY_TEXT_DLC1").str;
                text.characterSize = LocalizationManager.GetLocalizedText("BUY_TEXT_DLC1").fontSize;
            }
            else
            {
                Debug.LogError("Unknown DLC");
            }
            text.textFromLocal = false;
            text.textMeshPrefab = "Prefabs/MultiLineParagraphTopLeft";
            text.material = AssetLoader.Load<Material>("GUI/RedLithosFontBlack");
            text.font = AssetLoader.Load<Font>("GUI/LithosPro-Black");
            text.color = textColor;
            text.WrapText = true;
            text.MaxWidth = 250f;
            text.Recreate();
        }

        private void RemoveText()
        {
            UnityEngine.Object.Destroy(text.gameObject);
        }
    }

    /// <summary>
    /// Lists every content as a button with its progress; bought content opens its world map, other
    /// content opens the purchase screen.
    /// </summary>
    private class Episodes : State
    {
        private GameObject backButton;

        private MenuManager mm;

        /// <summary>
        /// Button components of the episode buttons, in the order they were made.
        /// </summary>
        private List<Button> purchaseButtons = new List<Button>();

        /// <summary>
        /// Which content each button stands for, read by OnEpisodeClicked.
        /// </summary>
        private Dictionary<Button, EpisodesManager.GameContent> buttonConfigMap = new Dictionary<Button, EpisodesManager.GameContent>();

        public Episodes()
        {
        }

        /// <summary>
        /// Frees every episode button and drops its map entry.
        /// </summary>
        private void DestroyDLCButtons()
        {
            foreach (Button purchaseButton in purchaseButtons)
            {
                buttonConfigMap.Remove(purchaseButton);
                purchaseButton.GetComponent<Button>().FreeButton();
                UnityEngine.Object.Destroy(purchaseButton.gameObject);
            }
        }

        /// <summary>
        /// Rebuilds the episode buttons so their texts and progress are current.
        /// </summary>
        private void OnDLCUpdated()
        {
            DestroyDLCButtons();
            CreateButtons();
        }

        /// <summary>
        /// Without a resumable save the world map loads; otherwise the player is asked whether to
        /// continue.
        /// </summary>
        private void OnPlayClicked(Button button)
        {
            if (SaveGameGlobals.Instance.CurrentProfile.GameSaved == "None" || !SaveGameGlobals.Instance.CurrentProfile.IsValidResume)
            {
                LoadLevelHelper.LoadWorldMap();
            }
            else
            {
                mm.ChangeState(new ContinueConfirm());
            }
        }

        private void OnBackClicked(Button button)
        {
            mm.ChangeState(new MainMenu());
        }

        /// <summary>
        /// Selects the clicked content both in the episodes manager and as the current progress
        /// episode before choosing the next screen.
        /// </summary>
        private void OnEpisodeClicked(Button button)
        {
            EpisodesManager.Instance.SelectContent(buttonConfigMap[button]);
            ProgressManager.SetCurrentEpisode(buttonConfigMap[button].ProductIdentifier);
            if (buttonConfigMap[button].Purchased)
            {
                LoadLevelHelper.LoadWorldMap();
            }
            else
            {
                // A busy indicator is shown before the purchase screen is entered.
                EtceteraWrapper.showActivityView(LocalizationManager.GetLocalizedText("ACTIVITY_VIEW").str, deterministic: true);
                mm.ChangeState(new EpisodeDetail(buttonConfigMap[button], new Episodes(), firstTime: false));
            }
        }

        /// <summary>
        /// One button per content on fixed positions 102 units apart, so ContentList must hold at
        /// most three entries.
        /// </summary>
        private void CreateButtons()
        {
            int index = 0;
            Vector2[] positions = new Vector2[3]
            {
                new Vector2(615f, 176f),
                new Vector2(615f, 278f),
                new Vector2(615f, 380f)
            };
            foreach (EpisodesManager.GameContent content in EpisodesManager.Instance.ContentList)
            {
                // The button text is the localized name of the content's product identifier, with
                // the progress percent added for bought content.
                Button episodeButton = mm.CreateEpisodeButton(positions[index++], LocalizationManager.GetLocalizedText(content.ProductIdentifier), OnEpisodeClicked, content).GetComponent<Button>();
                purchaseButtons.Add(episodeButton);
                buttonConfigMap.Add(episodeButton, content);
            }
        }

        public void EnterState(MenuManager mm)
        {
            this.mm = mm;
            mm.SetTitle("TITLE_MENU_EPISODES");
            backButton = mm.CreateBackButton(OnBackClicked);
            CreateButtons();
        }

        public void Update(MenuManager mm)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                mm.ChangeState(new MainMenu());
            }
        }

        public void OnGui(MenuManager eh)
        {
        }

        public void OnHitByRayCast(MenuManager eh)
        {
        }

        public void LeaveState(MenuManager mm)
        {
            DestroyDLCButtons();
            mm.DestroyButton(backButton);
            backButton = null;
        }
    }

    /// <summary>
    /// Settings: sound and music volume with counters and plus/minus buttons, an optional language
    /// button, a coupon button and the version string. LeaveState saves the globals, which stores
    /// the volumes.
    /// </summary>
    private class Settings : State
    {
        private GameObject languageButton;

        private GameObject musicBox;

        private GameObject soundBox;

        private GameObject musicUp;

        private GameObject musicDown;

        private GameObject soundUp;

        private GameObject soundDown;

        private GameObject musicSubTitle;

        private GameObject soundSubTitle;

        /// <summary>
        /// Version text drawn by OnGui, loaded once on entry.
        /// </summary>
        private string mVersion = string.Empty;

        private GUIStyle mStyle;

        private GameObject couponButton;

        private GameObject backButton;

        /// <summary>
        /// True only while a coupon prompt opened by this screen is pending; the prompt events are
        /// global, so this keeps other prompts from being taken for coupons.
        /// </summary>
        private bool waitingForResponse;

        private MenuManager mm;

        public Settings()
        {
        }

        private void OnLanguageClicked(Button button)
        {
            mm.ChangeState(new Language());
        }

        private void OnBackClicked(Button button)
        {
            mm.ChangeState(new MainMenu());
        }

        /// <summary>
        /// Without network an alert explains that coupons need it; otherwise a text prompt asks for
        /// the code.
        /// </summary>
        private void OnCouponClicked(Button button)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                Debug.LogError("No Internet connection");
                EtceteraWrapper.showAlertWithTitleMessageAndButton(LocalizationManager.GetLocalizedText("NETWORK_UNAVAILABLE_TITLE").str, LocalizationManager.GetLocalizedText("COUPON_NO_NETWORK").str, LocalizationManager.GetLocalizedText("NETWORK_UNAVAILABLE_BUTTON").str);
            }
            else
            {
                waitingForResponse = true;
                EtceteraWrapper.showField(LocalizationManager.GetLocalizedText("COUPON_QUESTION").str, string.Empty, string.Empty, string.Empty, LocalizationManager.GetLocalizedText("COUPON_REDEEM").str, LocalizationManager.GetLocalizedText("Cancel_button_title").str);
            }
        }

        /// <summary>
        /// Each volume handler changes the level, sends a metric, plays the click sound and redraws
        /// the counter with the new level.
        /// </summary>
        private void OnMusicUpClicked(Button button)
        {
            AudioManager.IncreaseMusicVolume();
            MetricsManagerScript.Trigger(Metrics.Event.MusicVolumeAdjusted);
            AudioManager.PlaySFX("001_menu_button_click");
            musicBox.GetComponent<Button>().textLabel.Text = AudioManager.GetMusicVolume().ToString();
        }

        private void OnMusicDownClicked(Button button)
        {
            AudioManager.DecreaseMusicVolume();
            MetricsManagerScript.Trigger(Metrics.Event.MusicVolumeAdjusted);
            AudioManager.PlaySFX("001_menu_button_click");
            musicBox.GetComponent<Button>().textLabel.Text = AudioManager.GetMusicVolume().ToString();
        }

        private void OnSoundUpClicked(Button button)
        {
            AudioManager.IncreaseSoundVolume();
            MetricsManagerScript.Trigger(Metrics.Event.SoundVolumeAdjusted);
            AudioManager.PlaySFX("001_menu_button_click");
            soundBox.GetComponent<Button>().textLabel.Text = AudioManager.GetSoundVolume().ToString();
        }

        private void OnSoundDownClicked(Button button)
        {
            AudioManager.DecreaseSoundVolume();
            MetricsManagerScript.Trigger(Metrics.Event.SoundVolumeAdjusted);
            AudioManager.PlaySFX("001_menu_button_click");
            soundBox.GetComponent<Button>().textLabel.Text = AudioManager.GetSoundVolume().ToString();
        }

        /// <summary>
        /// Small button showing a symbol. It does not hook the manager's click sound, so the volume
        /// handlers play it themselves.
        /// </summary>
        private GameObject CreateVolumeButton(Vector2 position, string symbol, Button.ButtonEmptyDelegate buttonDelegate)
        {
            GameObject buttonObject = UnityEngine.Object.Instantiate(AssetLoader.Load<GameObject>("GUI/Button")) as GameObject;
            Button button = buttonObject.GetComponent<Button>();
            button.Init("button_main_small_normal", "button_main_small_down", "button_main_small_rollover", "button_main_small_disable", position, string.Empty, 0, readOnly: true, isCheckBox: false, isRadioButton: false, string.Empty, string.Empty, MenuManager.CreateTextLabelForButton(new StringSizePair(symbol, 28)));
            button.OnButtonClicked += buttonDelegate;
            return buttonObject;
        }

        /// <summary>
        /// Same as CreateVolumeButton, but also sets the label text directly after Init.
        /// </summary>
        private GameObject CreateToggleButton(Vector2 position, string symbol, Button.ButtonEmptyDelegate buttonDelegate)
        {
            GameObject buttonObject = UnityEngine.Object.Instantiate(AssetLoader.Load<GameObject>("GUI/Button")) as GameObject;
            Button button = buttonObject.GetComponent<Button>();
            button.Init("button_main_small_normal", "button_main_small_down", "button_main_small_rollover", "button_main_small_disable", position, string.Empty, 0, readOnly: true, isCheckBox: false, isRadioButton: false, string.Empty, string.Empty, MenuManager.CreateTextLabelForButton(new StringSizePair(symbol, 28)));
            button.textLabel.Text = symbol;
            button.OnButtonClicked += buttonDelegate;
            return buttonObject;
        }

        /// <summary>
        /// The same sprite is used for every button state, chosen by isChecked when the box is
        /// made.
        /// </summary>
        private GameObject CreateCheckBox(Vector2 position, Button.ButtonEmptyDelegate buttonDelegate, bool isChecked)
        {
            GameObject buttonObject = UnityEngine.Object.Instantiate(AssetLoader.Load<GameObject>("GUI/Button")) as GameObject;
            Button button = buttonObject.GetComponent<Button>();
            if (isChecked)
            {
                button.Init("checkbox_on", "checkbox_on", "checkbox_on", "checkbox_on", position, string.Empty, 0, readOnly: true, isCheckBox: false, isRadioButton: false, string.Empty, string.Empty, MenuManager.CreateTextLabelForButton(new StringSizePair(string.Empty, 28)));
            }
            else
            {
                button.Init("checkbox_off", "checkbox_off", "checkbox_off", "checkbox_off", position, string.Empty, 0, readOnly: true, isCheckBox: false, isRadioButton: false, string.Empty, string.Empty, MenuManager.CreateTextLabelForButton(new StringSizePair(string.Empty, 28)));
            }
            button.textLabel.Text = string.Empty;
            button.OnButtonClicked += buttonDelegate;
            return buttonObject;
        }

        /// <summary>
        /// Non-wrapping label whose text is a localization key, at size 28.
        /// </summary>
        private GameObject CreateSubtitle(Vector3 pos, string locale)
        {
            GameObject subtitleObject = new GameObject(locale);
            subtitleObject.transform.position = pos;
            TextLabel textLabel = subtitleObject.AddComponent<TextLabel>();
            textLabel.text = locale;
            textLabel.characterSize = 28;
            textLabel.textFromLocal = true;
            textLabel.textMeshPrefab = "Prefabs/ButtonText";
            textLabel.material = AssetLoader.Load<Material>("GUI/RedLithosFontBlack");
            textLabel.font = AssetLoader.Load<Font>("GUI/LithosPro-Black");
            textLabel.color = textColor;
            textLabel.WrapText = false;
            textLabel.MaxWidth = 0f;
            textLabel.Recreate();
            return subtitleObject;
        }

        /// <summary>
        /// Counter box: a read-only button whose label is set to the current volume; hover feedback
        /// is turned off.
        /// </summary>
        private GameObject CreateBox(Vector2 pos)
        {
            Button.TextLabel editableLabel = new Button.TextLabel {
                characterSize = 28,
                text = string.Empty,
                color = textColor,
                font = AssetLoader.Load<Font>("GUI/LithosPro-Black"),
                material = AssetLoader.Load<Material>("GUI/RedLithosFontBlack"),
                position = new Vector2(0f, 0f),
                pressedPositionScale = 0.9f,
                pressedScale = 0.9f,
                textFromLocal = false
            };
            GameObject boxObject = UnityEngine.Object.Instantiate(AssetLoader.Load<GameObject>("GUI/Button")) as GameObject;
            Button boxButton = boxObject.GetComponent<Button>();
            boxButton.Init("button_main_counter", "button_main_counter", "button_main_counter", "button_main_counter", pos, string.Empty, 0, readOnly: true, isCheckBox: false, isRadioButton: false, string.Empty, string.Empty, editableLabel);
            boxButton.OverEnabled = false;
            return boxObject;
        }

        public void EnterState(MenuManager mm)
        {
            this.mm = mm;
            mm.SetTitle("TITLE_MENU_SETTINGS");
            // The language button, when the locale allows changes, takes row 3.
            int index = 3;
            if (ConfigSwitcher.Locale.CanChangeLanguage)
            {
                languageButton = mm.CreateButton(mm.ButtonPositions[index++], "LANGUAGES", new Button.ButtonEmptyDelegate(OnLanguageClicked));
            }
            // The sound row sits above the music row, each with minus at x 607 and plus at x 807.
            soundBox = CreateBox(new Vector2(692f, 208f));
            musicBox = CreateBox(new Vector2(692f, 302f));
            musicUp = CreateVolumeButton(new Vector2(807f, 310f), "+", new Button.ButtonEmptyDelegate(OnMusicUpClicked));
            musicDown = CreateVolumeButton(new Vector2(607f, 310f), "-", new Button.ButtonEmptyDelegate(OnMusicDownClicked));
            soundUp = CreateVolumeButton(new Vector2(807f, 216f), "+", new Button.ButtonEmptyDelegate(OnSoundUpClicked));
            soundDown = CreateVolumeButton(new Vector2(607f, 216f), "-", new Button.ButtonEmptyDelegate(OnSoundDownClicked));
            // Counters start at the current volumes.
            musicBox.GetComponent<Button>().textLabel.Text = AudioManager.GetMusicVolume().ToString();
            soundBox.GetComponent<Button>().textLabel.Text = AudioManager.GetSoundVolume().ToString();
            musicSubTitle = CreateSubtitle(new Vector3(742f, -286f, -800f), "MUSIC");
            soundSubTitle = CreateSubtitle(new Vector3(742f, -192f, -800f), "SOUNDS");
            couponButton = mm.CreateMediumButton(new Vector2(651f, 430f), "COUPON", OnCouponClicked);
            backButton = mm.CreateBackButton(OnBackClicked);
            SetupFontStyle();
            mVersion = LoadVersion();
            // Both prompt events are removed again in LeaveState.
            EtceteraWrapper.promptFinishedWithTextEvent += OnCouponConfirm;
            EtceteraWrapper.promptCancelledEvent += OnCouponCancel;
        }

        public void Update(MenuManager mm)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                mm.ChangeState(new MainMenu());
            }
        }

        /// <summary>
        /// Draws the version string each GUI pass at a spot and size chosen by the display class.
        /// </summary>
        public void OnGui(MenuManager mm)
        {
            GUI.matrix = FullScreenHandler.GuiMatrix;
            if (PlatformConfig.IsHiDef)
            {
                GUI.Label(new Rect(264f, 750f, 220f, 20f), mVersion, mStyle);
            }
            else
            {
                GUI.Label(new Rect(164f, 740f, 420f, 40f), mVersion, mStyle);
            }
        }

        public void OnHitByRayCast(MenuManager eh)
        {
        }

        /// <summary>
        /// Frees every button and label, then saves the globals.
        /// </summary>
        public void LeaveState(MenuManager mm)
        {
            mm.DestroyButton(languageButton);
            languageButton = null;
            mm.DestroyButton(backButton);
            backButton = null;
            mm.DestroyButton(couponButton);
            couponButton = null;
            mm.DestroyButton(musicBox);
            musicBox = null;
            mm.DestroyButton(soundBox);
            soundBox = null;
            mm.DestroyButton(musicUp);
            musicUp = null;
            mm.DestroyButton(musicDown);
            musicUp = null;
            mm.DestroyButton(soundUp);
            soundUp = null;
            mm.DestroyButton(soundDown);
            soundDown = null;
            UnityEngine.Object.Destroy(musicSubTitle);
            UnityEngine.Object.Destroy(soundSubTitle);
            // Saving here stores any volume changes made on this screen.
            SaveGameGlobals.Instance.Save();
            EtceteraWrapper.promptFinishedWithTextEvent -= OnCouponConfirm;
            EtceteraWrapper.promptCancelledEvent -= OnCouponCancel;
        }

        /// <summary>
        /// Small high-definition text of size 14 or size 22 otherwise, in the build-tag colour.
        /// </summary>
        private void SetupFontStyle()
        {
            mStyle = new GUIStyle();
            mStyle.fontSize = (PlatformConfig.IsHiDef ? 14 : 22);
            mStyle.name = "CustomField";
            mStyle.normal.textColor = GUIConstant.BUILD_TAG;
            mStyle.hover.textColor = GUIConstant.BUILD_TAG;
            mStyle.active.textColor = GUIConstant.BUILD_TAG;
            mStyle.focused.textColor = GUIConstant.BUILD_TAG;
            mStyle.alignment = TextAnchor.UpperCenter;
        }

        /// <summary>
        /// Version text: the localized "VERSION" prefix followed by the bundle version on iPhone,
        /// or by numbers from the Configs/Version asset elsewhere. Credits also shows it.
        /// </summary>
        public static string LoadVersion()
        {
            string version = LocalizationManager.GetLocalizedText("VERSION").str;
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                version += WSUtils.GetBundleVersion();
            }
            else
            {
                TextAsset versionAsset = AssetLoader.Load<TextAsset>("Configs/Version");
                List<Node> versionNodes = new List<Node>();
                // Without the version asset the list stays empty and only the prefix is returned,
                // plus any tag.
                if (versionAsset != null)
                {
                    versionNodes = ConfigManager.getConfig(versionAsset);
                }
                foreach (Node node in versionNodes)
                {
                    switch (node.name)
                    {
                        case "MAJOR":
                            version += (node as ValueNode).value;
                            version += ".";
                            break;
                        case "MINOR":
                            version += (node as ValueNode).value;
                            version += ".";
                            break;
                        case "SVN_REVISION":
                            version += (node as ValueNode).value;
                            version += ".";
                            break;
                        case "ASSET_SERVER_REVISION":
                            version += (node as ValueNode).value;
                            break;
                    }
                }
                // A non-empty version tag is added in parentheses.
                if (ConfigSwitcher.VersionTag != string.Empty)
                {
                    version += $" ({ConfigSwitcher.VersionTag})";
                }
            }
            return version;
        }

        /// <summary>
        /// Acts only on a prompt this screen opened: shows a busy indicator and sends the
        /// upper-cased code for redemption.
        /// </summary>
        private void OnCouponConfirm(string coupon)
        {
            if (waitingForResponse)
            {
                EtceteraWrapper.showActivityView(LocalizationManager.GetLocalizedText("COUPON_VALIDATING").str, deterministic: true);
                // The success callback hides the indicator, thanks the player and then applies the
                // coupon's config and value; the failure callback shows an error, and logs the
                // reason only in debug builds.
                MetricsManagerScript.RedeemCoupon(coupon.ToUpper(), delegate(string config, int val)
                {
                    EtceteraWrapper.hideActivityView();
                    EtceteraWrapper.showAlertWithTitleMessageAndButton(string.Empty, LocalizationManager.GetLocalizedText("COUPON_THANK").str, LocalizationManager.GetLocalizedText("OK").str);
                    Coupons.ApplyCoupon(config, val);
                }, delegate(string error)
                {
                    EtceteraWrapper.hideActivityView();
                    EtceteraWrapper.showAlertWithTitleMessageAndButton(string.Empty, LocalizationManager.GetLocalizedText("COUPON_ERROR").str, LocalizationManager.GetLocalizedText("OK").str);
                    if (Debug.isDebugBuild)
                    {
                        Debug.LogWarning(error);
                    }
                });
            }
            // Cleared in every case, so a later prompt from elsewhere is ignored.
            waitingForResponse = false;
        }

        /// <summary>
        /// Cancelling the prompt ends the wait without any request.
        /// </summary>
        private void OnCouponCancel()
        {
            waitingForResponse = false;
        }
    }

    /// <summary>
    /// Extras screen with a credits button and a back button; every other button field is freed in
    /// LeaveState whether or not it was made.
    /// </summary>
    private class Extra : State
    {
        private GameObject creditsButton;

        private GameObject backButton;

        private GameObject tellAFriend;

        private GameObject achievementGameCenterButton;

        private GameObject leaderboardGameCenterButton;

        private GameObject termsOfUseButton;

        private GameObject privacyPolicyButton;

        private MenuManager mm;

        public Extra()
        {
        }

        private void OnCreditsClicked(Button button)
        {
            MetricsManagerScript.Trigger(Metrics.Event.CreditsClicked);
            mm.ChangeState(new Credits());
        }

        private void OnBackClicked(Button button)
        {
            mm.ChangeState(new MainMenu());
        }

        /// <summary>
        /// Records that the player wants Game Center. If not signed in, only sign-in starts and the
        /// player must click again; otherwise the ad stops and the achievements view opens.
        /// </summary>
        private void OnAchievementsClicked(Button button)
        {
            SaveGameGlobals.Instance.PlayerWantsGameCenter = 1;
            SaveGameGlobals.Instance.Save();
            if (!GameCenterBinding.isPlayerAuthenticated())
            {
                GameCenterBinding.authenticateLocalPlayer();
                return;
            }
            LORVOZAAdBinding.Stop();
            GameCenterBinding.showAchievements();
            // The corner buttons are shown again after a yield.
            mm.StartCoroutine(mm.invalidateLORVOZAButtons());
        }

        /// <summary>
        /// Same flow as achievements, opening the all-time leaderboard.
        /// </summary>
        private void OnLeaderboardClicked(Button button)
        {
            SaveGameGlobals.Instance.PlayerWantsGameCenter = 1;
            SaveGameGlobals.Instance.Save();
            if (!GameCenterBinding.isPlayerAuthenticated())
            {
                GameCenterBinding.authenticateLocalPlayer();
                return;
            }
            LORVOZAAdBinding.Stop();
            GameCenterBinding.showLeaderboardWithTimeScope(GameCenterLeaderboardTimeScope.AllTime);
            mm.StartCoroutine(mm.invalidateLORVOZAButtons());
        }

        /// <summary>
        /// Checks that mail can be sent, then stops the ad and opens a mail composer with a
        /// localized subject and body.
        /// </summary>
        private void OnTellAFriend(Button button)
        {
            FlurryLibBinding.LogEvent("TellFriend_btn_pressed");
            if (!EtceteraWrapper.isEmailAvailable())
            {
                EtceteraWrapper.showAlertWithTitleMessageAndButton(LocalizationManager.GetLocalizedText("EMAIL_UNAVAILABLE_TITLE").str, LocalizationManager.GetLocalizedText("EMAIL_UNAVAILABLE_BODY").str, LocalizationManager.GetLocalizedText("EMAIL_UNAVAILABLE_BUTTON").str);
                return;
            }
            LORVOZAAdBinding.Stop();
            string firstAppLink = "http://click.linksynergy.com/fs-bin/click?id=YOUR_AFFILIATE_ID&subid=&offerid=146261.1&type=10&tmpid=3909&u1=tellafriend0cavemansprophecy&RD_PARM1=http%3A%2F%2Fitunes.apple.com%2Fus%2Fapp%2Ftime-builders-cavemans-prophecy%2FidYOUR_APP_ID_1%3Fmt%3D8";
            string secondAppLink = "http://click.linksynergy.com/fs-bin/click?id=YOUR_AFFILIATE_ID&subid=&offerid=146261.1&type=10&tmpid=3909&u1=tellafriend0cavemansprophecy&RD_PARM1=http%3A%2F%2Fitunes.apple.com%2Fus%2Fapp%2Ftime-builders-cavemans-prophecy%2FidYOUR_APP_ID_2%3Fmt%3D8";
            // The two links fill {0} and {1} of the localized body, which is sent as HTML.
            string body = string.Format(LocalizationManager.GetLocalizedText("TELL_A_FRIEND_BODY").str, firstAppLink, secondAppLink);
            EtceteraWrapper.showMailComposer(string.Empty, LocalizationManager.GetLocalizedText("TELL_A_FRIEND_TITLE").str, body, isHTML: true);
        }

        /// <summary>
        /// Opens the localized terms page in the browser, or explains that the network is missing.
        /// </summary>
        private void OnTermsOfUseClicked(Button button)
        {
            if (!NetworkUtils.isNetworkAvailable())
            {
                EtceteraWrapper.showAlertWithTitleMessageAndButton(LocalizationManager.GetLocalizedText("NETWORK_UNAVAILABLE_TITLE").str, LocalizationManager.GetLocalizedText("NETWORK_UNAVAILABLE_BODY").str, LocalizationManager.GetLocalizedText("NETWORK_UNAVAILABLE_BUTTON").str);
                return;
            }
            WSViewBindings.OpenBrowser(LocalizationManager.GetLocalizedText("TERMS_OF_USE_URL").str);
            mm.StartCoroutine(mm.invalidateLORVOZAButtons());
        }

        /// <summary>
        /// Opens the localized privacy page in the browser, or explains that the network is
        /// missing.
        /// </summary>
        private void OnPrivacyPolicyClicked(Button button)
        {
            if (!NetworkUtils.isNetworkAvailable())
            {
                EtceteraWrapper.showAlertWithTitleMessageAndButton(LocalizationManager.GetLocalizedText("NETWORK_UNAVAILABLE_TITLE").str, LocalizationManager.GetLocalizedText("NETWORK_UNAVAILABLE_BODY").str, LocalizationManager.GetLocalizedText("NETWORK_UNAVAILABLE_BUTTON").str);
                return;
            }
            WSViewBindings.OpenBrowser(LocalizationManager.GetLocalizedText("PRIVACY_POLICY_URL").str);
            mm.StartCoroutine(mm.invalidateLORVOZAButtons());
        }

        public void EnterState(MenuManager mm)
        {
            this.mm = mm;
            mm.SetTitle("TITLE_MENU_EXTRAS");
            int index = 0;
            creditsButton = mm.CreateButton(mm.ButtonPositions[index++], "CREDITS", new Button.ButtonEmptyDelegate(OnCreditsClicked));
            Vector2 backPosition = new Vector2(651f, 517f);
            // If six rows were used, the back button moves down by one row spacing, which is 64
            // units in ButtonPositions.
            if (index == 6)
            {
                backPosition.y += mm.ButtonPositions[1].y - mm.ButtonPositions[0].y;
            }
            backButton = mm.CreateBackButton(backPosition, OnBackClicked);
        }

        public void Update(MenuManager mm)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                mm.ChangeState(new MainMenu());
            }
        }

        public void OnGui(MenuManager eh)
        {
        }

        public void OnHitByRayCast(MenuManager eh)
        {
        }

        /// <summary>
        /// DestroyButton accepts the null fields of buttons this screen did not make.
        /// </summary>
        public void LeaveState(MenuManager mm)
        {
            mm.DestroyButton(creditsButton);
            creditsButton = null;
            mm.DestroyButton(backButton);
            backButton = null;
            mm.DestroyButton(tellAFriend);
            tellAFriend = null;
            mm.DestroyButton(achievementGameCenterButton);
            achievementGameCenterButton = null;
            mm.DestroyButton(leaderboardGameCenterButton);
            leaderboardGameCenterButton = null;
            mm.DestroyButton(termsOfUseButton);
            termsOfUseButton = null;
            mm.DestroyButton(privacyPolicyButton);
            privacyPolicyButton = null;
        }
    }

    /// <summary>
    /// Corner rate button; it exists only until the player has rated, and SetLORVOZAButtonsVisible
    /// checks it first.
    /// </summary>
    private GameObject ratebutton;

    private GameObject newsletterbutton;

    private GameObject FacebookButton;

    /// <summary>
    /// Six menu rows 64 units apart, from y 196 to y 516; states take rows by index.
    /// </summary>
    private readonly Vector2[] ButtonPositions = new Vector2[6]
    {
        new Vector2(620f, 196f),
        new Vector2(620f, 260f),
        new Vector2(620f, 324f),
        new Vector2(620f, 388f),
        new Vector2(620f, 452f),
        new Vector2(620f, 516f)
    };

    /// <summary>
    /// Dark red used for almost all menu text.
    /// </summary>
    private static readonly Color textColor = new Color(0.49019608f, 0.019607844f, 0f, 1f);

    /// <summary>
    /// Renderers switched by ToggleMenuAssets; the set keeps every renderer added on earlier calls.
    /// </summary>
    private HashSet<Renderer> menuRenderers = new HashSet<Renderer>();

    /// <summary>
    /// (32, -62) plus 16 units left gives (16, -62).
    /// </summary>
    private static Vector2 Offset3_2 => new Vector2(32f, -62f) + Vector2.right * -16f;

    /// <summary>
    /// Never null after construction; Update, OnGUI and the raycast handler call it without checks.
    /// </summary>
    private State mCurrentState = new StateNull();

    /// <summary>
    /// Shared title label at the top; every state sets it through SetTitle.
    /// </summary>
    private TextLabel title;

    private MenuGUIManager mGUIManager;

    private GameObject mProfileDisplay;

    /// <summary>
    /// True as soon as the global data, any profile or any episode of a profile is marked
    /// corrupted. Unlike CorruptedWarning it saves nothing.
    /// </summary>
    private bool IsSaveCorrupted
    {
        get
        {
            if (SaveGameGlobals.Instance.IsCorrupted)
            {
                return true;
            }
            foreach (SaveGameProfile profile in SaveGameGlobals.Instance.Profiles.Values)
            {
                if (profile.IsCorrupted)
                {
                    return true;
                }
                foreach (SaveGameProfileEpisode episode in profile.Episodes.Values)
                {
                    if (episode.IsCorrupted)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Sets ForceAnim on every part of the cat-eye animation held by the GUI manager.
    /// </summary>
    public void ForceCatEyeAnim()
    {
        foreach (MenuGUIAnimatedObject.MenuAnimation menuAnimation in mGUIManager.CatEyeAnimation.mAnimationArray)
        {
            menuAnimation.ForceAnim = true;
        }
    }

    /// <summary>
    /// The old state's LeaveState always runs before the new state's EnterState, so a new screen
    /// can build on the spots the old one freed. Passing a new instance of the current class
    /// rebuilds that screen.
    /// </summary>
    private void ChangeState(State newState)
    {
        if (mCurrentState != null)
        {
            mCurrentState.LeaveState(this);
        }
        mCurrentState = newState;
        if (mCurrentState != null)
        {
            mCurrentState.EnterState(this);
        }
    }

    /// <summary>
    /// Title label at (737, -138), size 32, without wrapping; its text starts empty.
    /// </summary>
    private void CreateTitle()
    {
        GameObject titleObject = new GameObject("Title");
        titleObject.transform.position = new Vector3(737f, -138f, -800f);
        title = titleObject.AddComponent<TextLabel>();
        title.text = string.Empty;
        title.characterSize = 32;
        title.textFromLocal = false;
        title.textMeshPrefab = "Prefabs/ButtonText";
        title.material = AssetLoader.Load<Material>("GUI/RedLithosFontBlack");
        title.font = AssetLoader.Load<Font>("GUI/LithosPro-Black");
        title.color = textColor;
        title.WrapText = false;
        title.MaxWidth = 0f;
        title.Recreate();
    }

    /// <summary>
    /// Creates the menu background once; ToggleMenuAssets finds it by the name given here.
    /// </summary>
    private void Awake()
    {
        LORVOZAManager.Init();
        GameObject backgroundPrefab = AssetLoader.Load<GameObject>("Prefabs/BackgroundMenu");
        GameObject background = UnityEngine.Object.Instantiate(backgroundPrefab) as GameObject;
        background.name = "BackgroundScene3D";
    }

    /// <summary>
    /// Sends the pre-download value once: only when no metric was sent yet and a value of 0 or more
    /// was stored, then records that it was sent.
    /// </summary>
    private static void SendDownloaderMetrics()
    {
        int hasSentMetric = PlayerPrefs.GetInt("GooglePlay.HasSentMetric", 0);
        int hasPreDownloaded = PlayerPrefs.GetInt("GooglePlay.HasPreDownloaded", -1);
        if (hasSentMetric == 0 && hasPreDownloaded > -1)
        {
            MetricsManagerScript.Trigger(Metrics.Integer.GooglePlayHasPreDownloaded, hasPreDownloaded);
            PlayerPrefs.SetInt("GooglePlay.HasSentMetric", 1);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Order matters: purchases are restored before any screen reads them, and the title, profile
    /// label and corner buttons exist before the first state enters.
    /// </summary>
    private void Start()
    {
        SendDownloaderMetrics();
        RestorePurchases();
        mGUIManager = new MenuGUIManager();
        CreateTitle();
        CreateProfileLabel();
        CreateAndroidButtons();
        // The requested menu is read once and cleared, so a later load of this scene starts
        // normally unless a new request is set.
        string menuToLoad = LoadLevelHelper.ParamObject.mMenuToLoad;
        LoadLevelHelper.ParamObject.mMenuToLoad = string.Empty;
        State state = null;
        switch (menuToLoad)
        {
            case "Credits":
                state = new Credits();
                break;
            case "Extra":
                state = new Extra();
                break;
            // Both purchase-detail cases enter directly, without waiting for the intro animation,
            // and return before the other steps below.
            case "EpisodeDetailFirstTime":
                ChangeState(new EpisodeDetail(EpisodesManager.Instance.SelectedContent, new MainMenu(), firstTime: true));
                EtceteraWrapper.hideActivityView();
                return;
            case "EpisodeDetail":
                ChangeState(new EpisodeDetail(EpisodesManager.Instance.SelectedContent, new MainMenu(), firstTime: false));
                EtceteraWrapper.hideActivityView();
                return;
            case "Episodes":
                state = new Episodes();
                break;
            default:
                // Without a request: corrupted data first, then name entry when there is no
                // current profile, else the main menu.
                if (IsSaveCorrupted)
                {
                    state = new CorruptedWarning();
                }
                else if (SaveGameGlobals.Instance.CurrentProfile == null)
                {
                    state = new EnterName(SaveGameGlobals.Instance.CurrentProfileIndex);
                }
                else
                {
                    state = new MainMenu();
                }
                break;
        }
        // The chosen state is entered only when the GUI manager calls EndOfAnim after the intro
        // animation.
        WaitForEndOfAnim waitForEndOfAnim = new WaitForEndOfAnim(state);
        mGUIManager.endOfAnimation = waitForEndOfAnim.EndOfAnim;
        ChangeState(waitForEndOfAnim);
        EtceteraWrapper.hideActivityView();
        // Runs once, after the first state has been set up.
        SaveGameGlobals.Instance.PushTags();
    }

    /// <summary>
    /// The rate button exists only until the player has rated the game. SetLORVOZAButtonsVisible relies
    /// on it existing before it touches any corner button.
    /// </summary>
    private void CreateAndroidButtons()
    {
        if (SaveGameGlobals.Instance.HasRatedGame != 1)
        {
            // The rate button sits at the bottom left, with an offset from Offset3_2.
            Vector2 position = new Vector2(-2f, 651f).Offset3_2(Offset3_2);
            ratebutton = CreateRateButton(position, OnRateClicked);
        }
        // The Facebook and newsletter buttons are always made, with their own click events rather
        // than the Button delegates.
        FacebookButton = (UnityEngine.Object.Instantiate(AssetLoader.Load<GameObject>("Prefabs/Facebook_Button")) as GameObject);
        FacebookButton.transform.position = new Vector3(970f, -52f, -800f).Offset3_2(new Vector3(0f, -64f, 0f));
        FacebookButton.GetComponent<CustomButton>().OnClick += OnFacebookClicked;
        newsletterbutton = (UnityEngine.Object.Instantiate(AssetLoader.Load<GameObject>("Prefabs/Newsletter_Button")) as GameObject);
        newsletterbutton.transform.position = new Vector3(972f, -136f, -800f).Offset3_2(new Vector3(0f, -64f, 0f));
        newsletterbutton.GetComponent<CustomButton>().OnClick += OnNewsletterbuttonClicked;
    }

    /// <summary>
    /// The current state updates before the GUI manager, so an animation end seen by the GUI
    /// manager changes state for the next frame.
    /// </summary>
    private void Update()
    {
        mCurrentState.Update(this);
        mGUIManager.Update();
    }

    /// <summary>
    /// Yields once, then shows the corner buttons again.
    /// </summary>
    private IEnumerator invalidateLORVOZAButtons()
    {
        yield return new WaitForSeconds(0f);
        SetLORVOZAButtonsVisible(visible: true);
    }

    /// <summary>
    /// Stops the ad and opens the rating prompt, returning to a new main menu.
    /// </summary>
    private void OnRateClicked(Button button)
    {
        LORVOZAAdBinding.Stop();
        FlurryLibBinding.LogEvent("Rate_btn_pressed_MainMenu");
        ChangeState(new RateScreen(new MainMenu()));
    }

    /// <summary>
    /// Opens the configured Facebook page in a web view.
    /// </summary>
    private void OnFacebookClicked()
    {
        EtceteraWrapper.showWebView(GlobalConfig.FacebookPage);
    }

    private void OnNewsletterbuttonClicked()
    {
        Newsletter.Instance.Subscribe();
    }

    /// <summary>
    /// Checks that mail is available, then shows the corner buttons again, stops the ad and starts
    /// the splash.
    /// </summary>
    private void OnSplashClicked(Button button)
    {
        FlurryLibBinding.LogEvent("iSplash_btn_pressed");
        if (!EtceteraWrapper.isEmailAvailable())
        {
            EtceteraWrapper.showAlertWithTitleMessageAndButton(LocalizationManager.GetLocalizedText("EMAIL_UNAVAILABLE_TITLE").str, LocalizationManager.GetLocalizedText("EMAIL_UNAVAILABLE_BODY").str, LocalizationManager.GetLocalizedText("EMAIL_UNAVAILABLE_BUTTON").str);
            return;
        }
        StartCoroutine(invalidateLORVOZAButtons());
        LORVOZAAdBinding.Stop();
        LORVOZASplashBinding.StartSplash();
    }

    /// <summary>
    /// Shows the corner buttons again and logs a status for the splash button.
    /// </summary>
    public void InvalidateButtons(string empty)
    {
        StartCoroutine(invalidateLORVOZAButtons());
        bool mustShowNewsletter = iOSIconsBinding.MustShowNewsletterSubscriptionButton();
        bool noNetwork = !NetworkUtils.isNetworkAvailable();
        Hashtable eventParameters = new Hashtable();
        // Status 3 when the newsletter subscription button must show, else 2 without network, else
        // 1.
        eventParameters.Add("Status", mustShowNewsletter ? 3 : (noNetwork ? 2 : 1));
        FlurryLibBinding.LogEventWithParameters("iSplash_btn_sent", eventParameters);
    }

    /// <summary>
    /// The mail composer event is attached while this component is enabled and removed in
    /// OnDisable.
    /// </summary>
    private void OnEnable()
    {
        EtceteraManager.mailComposerFinished += mailComposerFinished;
    }

    private void OnDisable()
    {
        LORVOZAAdBinding.Stop();
        EtceteraManager.mailComposerFinished -= mailComposerFinished;
    }

    /// <summary>
    /// Logs a sent mail and restarts ads once the composer closes, whatever its result.
    /// </summary>
    private void mailComposerFinished(string result)
    {
        if (result == "Sent")
        {
            FlurryLibBinding.LogEvent("TellFriend_sent");
        }
        StartAdIfRequired();
    }

    private void CreateRateAndSplashButtons()
    {
    }

    /// <summary>
    /// Looks up the localized text for the key, then builds the button as below.
    /// </summary>
    private GameObject CreateEpisodeButton(Vector2 position, string locale, Button.ButtonEmptyDelegate buttonDelegate, EpisodesManager.GameContent content)
    {
        return CreateEpisodeButton(position, LocalizationManager.GetLocalizedText(locale), buttonDelegate, content);
    }

    private GameObject CreateEpisodeButton(Vector2 position, StringSizePair locale, Button.ButtonEmptyDelegate buttonDelegate, EpisodesManager.GameContent content)
    {
        GameObject buttonObject = UnityEngine.Object.Instantiate(AssetLoader.Load<GameObject>("GUI/Button")) as GameObject;
        Button button = buttonObject.GetComponent<Button>();
        string percent = string.Empty;
        string buttonText = locale.str;
        // Progress is shown only for bought content or the first content, e.g. a name followed by
        // a line break and "42%".
        if (SaveGameGlobals.Instance.DLCPurchased[content.SaveGameIndex] == 1 || content.SaveGameIndex == 0)
        {
            percent = ProgressManager.GetEpisodePercent(SaveGameGlobals.Instance.CurrentProfile, content.SaveGameIndex);
            buttonText = locale.str + "\n" + percent + "%";
        }
        Button.TextLabel label = CreateEpisodeTextLabelForButton(buttonText);
        button.Init("button_buy_normal", "button_buy_down", "button_buy_normal", "button_buy_disable", position, string.Empty, 0, readOnly: true, isCheckBox: false, isRadioButton: false, string.Empty, string.Empty, label);
        // The click sound is hooked before the caller's handler, so it plays first.
        button.OnButtonClicked += OnButtonClick;
        button.OnButtonClicked += buttonDelegate;
        return buttonObject;
    }

    /// <summary>
    /// Same as CreateTextLabelForButton but at fixed size 28 with the multi-line centred prefab, so
    /// name and percent sit on two lines.
    /// </summary>
    private static Button.TextLabel CreateEpisodeTextLabelForButton(string text)
    {
        Button.TextLabel textLabel = new Button.TextLabel();
        textLabel.characterSize = 28;
        textLabel.text = text;
        textLabel.color = textColor;
        textLabel.font = AssetLoader.Load<Font>("GUI/LithosPro-Black");
        textLabel.textMeshPrefab = "Prefabs/MultiLineParagraphCenter";
        textLabel.material = AssetLoader.Load<Material>("GUI/RedLithosFontBlack");
        textLabel.position = new Vector2(0f, 0f);
        textLabel.pressedPositionScale = 0.9f;
        textLabel.pressedScale = 0.9f;
        textLabel.textFromLocal = false;
        return textLabel;
    }

    private void DestroyRateAndSplashButtons()
    {
    }

    /// <summary>
    /// Splash button without text.
    /// </summary>
    private GameObject CreateSplashButton(Vector2 position, Button.ButtonEmptyDelegate buttonDelegate)
    {
        return CreateSplashButton(position, new StringSizePair(string.Empty, 0), buttonDelegate);
    }

    private GameObject CreateSplashButton(Vector2 position, StringSizePair locale, Button.ButtonEmptyDelegate buttonDelegate)
    {
        GameObject buttonObject = UnityEngine.Object.Instantiate(AssetLoader.Load<GameObject>("GUI/Button")) as GameObject;
        Button button = buttonObject.GetComponent<Button>();
        // The same splash sprite is used for every state.
        button.Init("isplash_ipad_silver", "isplash_ipad_silver", "isplash_ipad_silver", "isplash_ipad_silver", position, string.Empty, 0, readOnly: true, isCheckBox: false, isRadioButton: false, string.Empty, string.Empty, CreateTextLabelForButton(locale));
        button.OnButtonClicked += OnButtonClick;
        button.OnButtonClicked += buttonDelegate;
        return buttonObject;
    }

    /// <summary>
    /// Rate button without text.
    /// </summary>
    private GameObject CreateRateButton(Vector2 position, Button.ButtonEmptyDelegate buttonDelegate)
    {
        return CreateRateButton(position, new StringSizePair(string.Empty, 0), buttonDelegate);
    }

    private GameObject CreateRateButton(Vector2 position, StringSizePair locale, Button.ButtonEmptyDelegate buttonDelegate)
    {
        GameObject buttonObject = UnityEngine.Object.Instantiate(AssetLoader.Load<GameObject>("GUI/Button")) as GameObject;
        Button button = buttonObject.GetComponent<Button>();
        // The same sprite is used for every state.
        button.Init("pub_pr2", "pub_pr2", "pub_pr2", "pub_pr2", position, string.Empty, 0, readOnly: true, isCheckBox: false, isRadioButton: false, string.Empty, string.Empty, CreateTextLabelForButton(locale));
        button.OnButtonClicked += OnButtonClick;
        button.OnButtonClicked += buttonDelegate;
        return buttonObject;
    }

    /// <summary>
    /// Key overload: looks up the localized text and size, then builds the standard large button.
    /// </summary>
    private GameObject CreateButton(Vector2 position, string locale, Button.ButtonEmptyDelegate buttonDelegate)
    {
        return CreateButton(position, LocalizationManager.GetLocalizedText(locale), buttonDelegate);
    }

    private GameObject CreateLORVOZAButton(Vector2 position, string locale, Button.ButtonEmptyDelegate buttonDelegate)
    {
        return CreateLORVOZAButton(position, LocalizationManager.GetLocalizedText(locale), buttonDelegate);
    }

    private GameObject CreateBuyItNowButton(Vector2 position, string locale, Button.ButtonEmptyDelegate buttonDelegate)
    {
        return CreateBuyItNowButton(position, LocalizationManager.GetLocalizedText(locale), buttonDelegate);
    }

    private GameObject CreateBigButton(Vector2 position, string locale, Button.ButtonEmptyDelegate buttonDelegate)
    {
        return CreateBigButton(position, LocalizationManager.GetLocalizedText(locale), buttonDelegate);
    }

    /// <summary>
    /// Replay-style button with multi-line centred text, used for the demo button.
    /// </summary>
    private GameObject CreateBigButton(Vector2 position, StringSizePair locale, Button.ButtonEmptyDelegate buttonDelegate)
    {
        GameObject buttonObject = UnityEngine.Object.Instantiate(AssetLoader.Load<GameObject>("GUI/Button")) as GameObject;
        Button button = buttonObject.GetComponent<Button>();
        Button.TextLabel textLabel = CreateTextLabelForButton(locale);
        textLabel.textMeshPrefab = "Prefabs/MultiLineParagraphCenter";
        button.Init("button_replay_normal", "button_replay_down", "button_replay_normal", "button_replay_disable", position, string.Empty, 0, readOnly: true, isCheckBox: false, isRadioButton: false, string.Empty, string.Empty, textLabel);
        button.OnButtonClicked += OnButtonClick;
        button.OnButtonClicked += buttonDelegate;
        return buttonObject;
    }

    /// <summary>
    /// Buy-style button with multi-line centred text; a null handler leaves only the click sound
    /// hooked.
    /// </summary>
    private GameObject CreateBuyItNowButton(Vector2 position, StringSizePair locale, Button.ButtonEmptyDelegate buttonDelegate)
    {
        GameObject buttonObject = UnityEngine.Object.Instantiate(AssetLoader.Load<GameObject>("GUI/Button")) as GameObject;
        Button button = buttonObject.GetComponent<Button>();
        Button.TextLabel textLabel = CreateTextLabelForButton(locale);
        textLabel.textMeshPrefab = "Prefabs/MultiLineParagraphCenter";
        button.Init("button_buy_normal", "button_buy_down", "button_buy_normal", "button_buy_disable", position, string.Empty, 0, readOnly: true, isCheckBox: false, isRadioButton: false, string.Empty, string.Empty, textLabel);
        button.OnButtonClicked += OnButtonClick;
        button.OnButtonClicked += buttonDelegate;
        return buttonObject;
    }

    private GameObject CreateMediumButton(Vector2 position, string locale, Button.ButtonEmptyDelegate buttonDelegate)
    {
        return CreateMediumButton(position, LocalizationManager.GetLocalizedText(locale), buttonDelegate);
    }

    /// <summary>
    /// Medium button, the size also used by back buttons.
    /// </summary>
    private GameObject CreateMediumButton(Vector2 position, StringSizePair locale, Button.ButtonEmptyDelegate buttonDelegate)
    {
        GameObject buttonObject = UnityEngine.Object.Instantiate(AssetLoader.Load<GameObject>("GUI/Button")) as GameObject;
        Button button = buttonObject.GetComponent<Button>();
        button.Init("button_main_medium_normal", "button_main_medium_down", "button_main_medium_rollover", "button_main_medium_disable", position, string.Empty, 0, readOnly: true, isCheckBox: false, isRadioButton: false, string.Empty, string.Empty, CreateTextLabelForButton(locale));
        button.OnButtonClicked += OnButtonClick;
        button.OnButtonClicked += buttonDelegate;
        return buttonObject;
    }

    /// <summary>
    /// Standard large menu button; every factory in this class hooks the click sound before the
    /// caller's handler.
    /// </summary>
    private GameObject CreateButton(Vector2 position, StringSizePair locale, Button.ButtonEmptyDelegate buttonDelegate)
    {
        GameObject buttonObject = UnityEngine.Object.Instantiate(AssetLoader.Load<GameObject>("GUI/Button")) as GameObject;
        Button button = buttonObject.GetComponent<Button>();
        button.Init("button_main_big_normal", "button_main_big_down", "button_main_big_rollover", "button_main_big_disable", position, string.Empty, 0, readOnly: true, isCheckBox: false, isRadioButton: false, string.Empty, string.Empty, CreateTextLabelForButton(locale));
        button.OnButtonClicked += OnButtonClick;
        button.OnButtonClicked += buttonDelegate;
        return buttonObject;
    }

    private GameObject CreateLORVOZAButton(Vector2 position, StringSizePair locale, Button.ButtonEmptyDelegate buttonDelegate)
    {
        GameObject buttonObject = UnityEngine.Object.Instantiate(AssetLoader.Load<GameObject>("GUI/Button")) as GameObject;
        Button button = buttonObject.GetComponent<Button>();
        Button.TextLabel textLabel = CreateTextLabelForButton(locale);
        // The label is moved 32 units left of the button centre.
        textLabel.position.x -= 32f;
        button.Init("button_more_games_normal", "button_more_games_down", "button_more_games_normal", "button_more_games_disable", position, string.Empty, 0, readOnly: true, isCheckBox: false, isRadioButton: false, string.Empty, string.Empty, textLabel);
        button.OnButtonClicked += OnButtonClick;
        button.OnButtonClicked += buttonDelegate;
        return buttonObject;
    }

    /// <summary>
    /// Default back position (651, 517), below the six rows.
    /// </summary>
    private GameObject CreateBackButton(Button.ButtonEmptyDelegate buttonDelegate)
    {
        return CreateBackButton(new Vector2(651f, 517f), buttonDelegate);
    }

    private GameObject CreateBackButton(Vector2 position, Button.ButtonEmptyDelegate buttonDelegate)
    {
        GameObject buttonObject = UnityEngine.Object.Instantiate(AssetLoader.Load<GameObject>("GUI/Button")) as GameObject;
        Button button = buttonObject.GetComponent<Button>();
        // The label is always the localized "RETURN_TO_MENU" text.
        button.Init("button_main_medium_normal", "button_main_medium_down", "button_main_medium_rollover", "button_main_medium_disable", position, string.Empty, 0, readOnly: true, isCheckBox: false, isRadioButton: false, string.Empty, string.Empty, CreateTextLabelForButton(LocalizationManager.GetLocalizedText("RETURN_TO_MENU")));
        button.OnButtonClicked += OnButtonClick;
        button.OnButtonClicked += buttonDelegate;
        return buttonObject;
    }

    /// <summary>
    /// Accepts null, so states can free buttons they may not have made. The button frees its
    /// resources before its object is destroyed.
    /// </summary>
    private void DestroyButton(GameObject buttonObject)
    {
        if (!(buttonObject == null))
        {
            buttonObject.GetComponent<Button>().FreeButton();
            UnityEngine.Object.Destroy(buttonObject);
        }
    }

    /// <summary>
    /// Copies text and size from the pair and uses the menu font, material and colour;
    /// textFromLocal is off, so the text is shown as given.
    /// </summary>
    private static Button.TextLabel CreateTextLabelForButton(StringSizePair locale)
    {
        Button.TextLabel textLabel = new Button.TextLabel();
        textLabel.characterSize = locale.fontSize;
        textLabel.text = locale.str;
        textLabel.color = textColor;
        textLabel.font = AssetLoader.Load<Font>("GUI/LithosPro-Black");
        textLabel.material = AssetLoader.Load<Material>("GUI/RedLithosFontBlack");
        textLabel.position = new Vector2(0f, 0f);
        textLabel.pressedPositionScale = 0.9f;
        textLabel.pressedScale = 0.9f;
        textLabel.textFromLocal = false;
        return textLabel;
    }

    /// <summary>
    /// Bottom label with the current profile's name and progress, shown by every state and hidden
    /// by the purchase and rating screens.
    /// </summary>
    private void CreateProfileLabel()
    {
        StringSizePair localizedText = LocalizationManager.GetLocalizedText("CURRENT_PROFILE_ON_WAX");
        float profileProgressPercent = ProgressManager.GetProfileProgressPercent(SaveGameGlobals.Instance.CurrentProfile);
        // Progress between 99 and 100 is capped at 99, so 99.6 shows as 99 and 100 is shown only
        // for full progress.
        if (profileProgressPercent < 100f && profileProgressPercent > 99f)
        {
            profileProgressPercent = 99f;
        }
        // Without a current profile the name is left empty; the percent is always rounded and
        // clamped to 0–100.
        string labelText = ((SaveGameGlobals.Instance.CurrentProfile == null) ? string.Format(localizedText.str, string.Empty, Mathf.Clamp(Mathf.RoundToInt(profileProgressPercent), 0, 100)) : string.Format(localizedText.str, SaveGameGlobals.Instance.CurrentProfile.ProfileName, Mathf.Clamp(Mathf.RoundToInt(profileProgressPercent), 0, 100)));
        mProfileDisplay = new GameObject("ProfileLabel");
        mProfileDisplay.transform.position = new Vector3(400f, -691f, -800f).Offset3_2(Vector3.up * 32f);
        TextLabel textLabel = mProfileDisplay.AddComponent<TextLabel>();
        textLabel.text = labelText;
        textLabel.characterSize = localizedText.fontSize;
        textLabel.textFromLocal = false;
        textLabel.textMeshPrefab = "Prefabs/MultiLineParagraphCenter";
        textLabel.material = AssetLoader.Load<Material>("GUI/RedLithosFontBlack");
        textLabel.font = AssetLoader.Load<Font>("GUI/LithosPro-Black");
        textLabel.color = new Color(0.45882353f, 0f, 0f, 1f);
        textLabel.WrapText = false;
        textLabel.MaxWidth = 0f;
        textLabel.Recreate();
    }

    /// <summary>
    /// Rebuilds the label after the current profile changes; a current profile must exist here.
    /// </summary>
    private void UpdateProfileLabel()
    {
        StringSizePair localizedText = LocalizationManager.GetLocalizedText("CURRENT_PROFILE_ON_WAX");
        string labelText = string.Format(localizedText.str, SaveGameGlobals.Instance.CurrentProfile.ProfileName, Mathf.Clamp(Mathf.RoundToInt(ProgressManager.GetProfileProgressPercent(SaveGameGlobals.Instance.CurrentProfile)), 0, 100));
        mProfileDisplay.GetComponent<TextLabel>().text = labelText;
        mProfileDisplay.GetComponent<TextLabel>().Recreate();
    }

    /// <summary>
    /// A non-empty value is a localization key; an empty one turns lookup off so the title is
    /// blank.
    /// </summary>
    private void SetTitle(string locale)
    {
        title.textFromLocal = (locale != string.Empty);
        title.Text = locale;
    }

    /// <summary>
    /// Shared click sound hooked on every button made by this class's factories.
    /// </summary>
    private void OnButtonClick(Button button)
    {
        AudioManager.PlaySFX("001_menu_button_click");
    }

    /// <summary>
    /// Unity's GUI pass is handed to the current state.
    /// </summary>
    private void OnGUI()
    {
        mCurrentState.OnGui(this);
    }

    /// <summary>
    /// Raycast hits reported to this object are handed to the current state.
    /// </summary>
    private void OnHitByRayCast()
    {
        mCurrentState.OnHitByRayCast(this);
    }

    /// <summary>
    /// Renderers accumulate in menuRenderers across calls. The null check skips any that have been destroyed
    /// since. The objects are found by the names given in Awake and CreateProfileLabel.
    /// </summary>
    private void ToggleMenuAssets(bool visible)
    {
        // An object named "3DObjectContainer", the "BackgroundScene3D" object from Awake and the
        // "ProfileLabel" object must exist when this runs.
        Renderer[] containerRenderers = GameObject.Find("3DObjectContainer").GetComponentsInChildren<Renderer>();
        foreach (Renderer containerRenderer in containerRenderers)
        {
            menuRenderers.Add(containerRenderer);
        }
        menuRenderers.Add(GameObject.Find("BackgroundScene3D").renderer);
        menuRenderers.Add(GameObject.Find("ProfileLabel").GetComponentInChildren<Renderer>());
        foreach (Renderer menuRenderer in menuRenderers)
        {
            if (menuRenderer != null)
            {
                menuRenderer.enabled = visible;
            }
        }
    }

    /// <summary>
    /// Shows or hides the rate, newsletter and Facebook corner buttons together.
    /// </summary>
    public void SetLORVOZAButtonsVisible(bool visible)
    {
        if (!(ratebutton == null))
        {
            ratebutton.GetComponent<Button>().SetVisible(visible);
            // The newsletter and Facebook objects are switched on or off as a whole, while the
            // rate button only changes its visibility.
            newsletterbutton.active = visible;
            FacebookButton.active = visible;
        }
    }

    /// <summary>
    /// Read from the custom params each time it is used.
    /// </summary>
    private static bool BlooBuzzChannelEnabled => BCCustomParams.BlooBuzzChannelEnabled;

    /// <summary>
    /// Exactly one of three actions: enable the channel when it is on; else show a banner for a
    /// free-to-play player whose banner is not active; else hide the banner, which also covers a
    /// free-to-play player whose banner is already active.
    /// </summary>
    public void StartAdIfRequired()
    {
        if (BlooBuzzChannelEnabled)
        {
            BlooBuzzChannelContainer.Enabled = true;
        }
        else if (SaveGameGlobals.Instance.isFreemium == 1 && !AdManagerScript.IsBannerActive)
        {
            AdManagerScript.ShowAd();
        }
        else
        {
            AdManagerScript.HideAd();
        }
    }

    /// <summary>
    /// Marks content as bought for every saved store transaction whose product matches a content
    /// not yet marked, and saves only when a flag changed.
    /// </summary>
    private static void RestorePurchases()
    {
        List<StoreKitTransaction> allSavedTransactions = StoreKitBinding.getAllSavedTransactions();
        bool changed = false;
        foreach (StoreKitTransaction transaction in allSavedTransactions)
        {
            foreach (EpisodesManager.GameContent content in EpisodesManager.Instance.ContentList)
            {
                if (SaveGameGlobals.Instance.DLCPurchased[content.SaveGameIndex] == 0 && content.ProductIdentifier == transaction.productIdentifier)
                {
                    changed = true;
                    SaveGameGlobals.Instance.DLCPurchased[content.SaveGameIndex] = 1;
                }
            }
        }
        if (changed)
        {
            SaveGameGlobals.Instance.Save();
        }
    }

    private static void AskForNewsletterSubscriptionIfNecessary()
    {
    }
}
