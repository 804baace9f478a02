/*
 * Checks that profiles, their episodes and the global settings written through SaveGames and
 * PlayerPrefs come back after UnityHost.Restart, and how a damaged record is treated. Each test
 * starts from a reset host and build config, with SaveGames.Init already run. CreateProfile
 * imitates the game's profile creation, and RestartAndLoad imitates a fresh start. The last tests
 * cover the gold count, the log of the built-in save test and the reader for the Android-style
 * shared preferences file.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;
using Xunit;

public class SaveGameTests
{
    /// <summary>
    /// The freemium product identifier is the key of the episode that a new profile gets as its
    /// current one.
    /// </summary>
    private static string Default { get { return ConfigSwitcher.BuildConfig.FreemiumProductIdentifier; } }

    public SaveGameTests()
    {
        UnityHost.Reset();
        ConfigSwitcher.BuildConfig.Reset();
        SaveGames.Init();
    }

    // As MenuManager's EnterName does: a "_" placeholder in the slot, then the chosen name.
    private static SaveGameProfile CreateProfile(int slot, string name)
    {
        SaveGameProfile profile = new SaveGameProfile("_");
        profile.Index = slot;
        SaveGameGlobals.Instance.Profiles[slot] = profile;
        SaveGameGlobals.Instance.CurrentProfile = profile;
        profile.ProfileName = name;
        profile.Save();
        SaveGames.SetCurrentProfile(profile.Index);
        return profile;
    }

    private static void RestartAndLoad()
    {
        // Restart drops the in-memory state and Init reads it back from storage, so the assertions
        // after it see only what was saved.
        UnityHost.Restart();
        SaveGames.Init();
    }

    [Fact]
    public void ProfilesAndTheirEpisodesSurviveARestart()
    {
        SaveGameProfileEpisode episode = CreateProfile(0, "Ann").CurrentEpisode;
        // Slot 1 is never used, so the reload must list only keys 0 and 2. Bob becomes current
        // here, so the later SetCurrentProfile(0) is what the restart has to keep.
        CreateProfile(2, "Bob").BuildingsBuilt = 7;
        SaveGameGlobals.Instance.Profiles[2].Save();
        episode.LevelCompleted[3] = 1;
        episode.Gold[3] = 1;
        episode.levelTime[3] = 95;
        episode.Save();
        SaveGames.SetCurrentProfile(0);

        RestartAndLoad();

        Dictionary<int, SaveGameProfile> profiles = SaveGameGlobals.Instance.Profiles;
        Assert.Equal(new[] { 0, 2 }, new List<int>(profiles.Keys).ToArray());
        Assert.Equal("Bob", profiles[2].ProfileName);
        Assert.Equal(7, profiles[2].BuildingsBuilt);
        Assert.Equal(0, SaveGames.GetCurrentProfile());
        Assert.Equal("Ann", SaveGameGlobals.Instance.CurrentProfile.ProfileName);
        episode = SaveGameGlobals.Instance.CurrentProfile.Episodes[Default];
        Assert.Equal(1, episode.LevelCompleted[3]);
        Assert.Equal(1, episode.Gold[3]);
        Assert.Equal(95, episode.levelTime[3]);
    }

    [Fact]
    public void ARenamedProfileKeepsItsEpisodesAndADeletedOneIsGone()
    {
        SaveGameProfile ann = CreateProfile(0, "Ann");
        ann.CurrentEpisode.HighestLevelCompleted = 5;
        ann.CurrentEpisode.Save();
        CreateProfile(1, "Bob");

        // After the rename, the old name's episode key must be gone from storage, while the
        // episode data stays with the profile.
        ann.ProfileName = "Eve";
        ann.Save();
        // Bob is current after his creation, so deleting slot 1 clears the current profile, and it
        // stays cleared after a restart.
        SaveGames.DeleteProfile(1);
        Assert.Null(SaveGameGlobals.Instance.CurrentProfile);
        RestartAndLoad();

        Assert.Equal(new[] { 0 }, new List<int>(SaveGameGlobals.Instance.Profiles.Keys).ToArray());
        Assert.Equal("Eve", SaveGameGlobals.Instance.Profiles[0].ProfileName);
        Assert.Equal(5, SaveGameGlobals.Instance.Profiles[0].Episodes[Default].HighestLevelCompleted);
        Assert.False(PlayerPrefs.HasKey("Ann/Episodes/" + Default));
        Assert.False(PlayerPrefs.HasKey("Bob/Profile"));
        Assert.Null(SaveGameGlobals.Instance.CurrentProfile);
    }

    [Fact]
    public void GlobalsSurviveARestartAndADamagedRecordIsBlankedThenRepaired()
    {
        SaveGameGlobals.Instance.Language = "French";
        SaveGameGlobals.Instance.DLCPurchased[0] = 1;
        SaveGameGlobals.Instance.HasRatedGame = 1;
        SaveGameGlobals.Instance.Save();
        RestartAndLoad();
        Assert.Equal("French", SaveGameGlobals.Instance.Language);
        Assert.Equal(1, SaveGameGlobals.Instance.DLCPurchased[0]);
        Assert.Equal(1, SaveGameGlobals.Instance.HasRatedGame);
        Assert.False(SaveGameGlobals.Instance.IsCorrupted);

        string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        var prefs = JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(file));
        // The stored Globals record is rewritten so that its second entry holds a number where the
        // language string was. Loading then marks the globals corrupted and falls back to blank
        // values.
        prefs["Globals"][1] = prefs["Globals"][1].Replace("\"French\"", "12");
        File.WriteAllText(file, JsonSerializer.Serialize(prefs));
        RestartAndLoad();
        Assert.True(SaveGameGlobals.Instance.IsCorrupted);
        Assert.Equal("", SaveGameGlobals.Instance.Language);
        Assert.Equal(0, SaveGameGlobals.Instance.DLCPurchased[0]);

        // Saving writes the whole record again, which clears the flag now and after the next load.
        SaveGameGlobals.Instance.Save();
        Assert.False(SaveGameGlobals.Instance.IsCorrupted);
        RestartAndLoad();
        Assert.False(SaveGameGlobals.Instance.IsCorrupted);
    }

    [Fact]
    public void GoldCountLeavesTheBonusLevelsOut()
    {
        // In this episode levels 41 to 43 are bonus levels. Gold on 1 and 40 counts and gold on 42
        // does not, which gives 2.
        ProgressManager.AddEpisode(new ProgressManager.EpisodeConstants(Default, 43, 10,
            new int[][] { new int[] { 1, 43 } }, new int[44], new int[] { 41, 42, 43 }));
        ProgressManager.SetCurrentEpisode(Default);
        SaveGameProfileEpisode episode = CreateProfile(0, "Ann").CurrentEpisode;
        episode.Gold[1] = 1;
        episode.Gold[40] = 1;
        episode.Gold[42] = 1;
        Assert.Equal(2, episode.GetGoldCount());
    }

    [Fact]
    public void SaveGameTestLogsItsTwoLines()
    {
        // The test cases are expected to log only their opening and closing lines.
        SaveGameTest.Instance.RunTestCases();
        Assert.Equal(new[] { "Running savegame test cases, should all be true.", "End savegame test cases" },
            UnityHost.Logs.ConvertAll(l => l.Value).ToArray());
    }

    [Fact]
    public void SharedPreferencesGivesTheStoredValueOrTheDefault()
    {
        // The preferences file sits in shared_prefs, beside the persistent data folder, and is
        // named after the preferences with .xml added.
        string dir = Path.Combine(Path.GetDirectoryName(Application.persistentDataPath), "shared_prefs");
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path.Combine(dir, "_GameSettings.xml"), "<map><int name=\"_Purchased\" value=\"1\" /></map>");
        SharedPreferences settings = new SharedPreferences("_GameSettings");
        // A stored key gives its value, and a missing key gives the type's default. A missing file
        // gives null for a string.
        Assert.Equal(1, settings.Get<int>("_Purchased"));
        Assert.Equal(0, settings.Get<int>("_Other"));
        Assert.Null(new SharedPreferences("_None").Get<string>("_Purchased"));
    }
}
