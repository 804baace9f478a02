/*
 * Tests how the locale is chosen at Init, either from saved data or from the device language. They
 * also cover the locale text parser, the placeholder text for unknown ids, and text meshes built
 * from locale entries. Each test starts from a reset host and fresh save data, with the static
 * current locale cleared by reflection. Loading a locale takes host frames, so tests wait on
 * IsLocaleInitialized before reading text. Errors and warnings are checked through the host's
 * captured log.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class LocalizationTests
{
    public LocalizationTests()
    {
        UnityHost.Reset();
        SaveGames.Init();
        // The locale stays installed for the whole run; each test starts without one.
        typeof(LocalizationManager).GetField("mCurrentLocale", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    /// <summary>
    /// Returns the messages of captured host log entries whose level key equals level, in the order
    /// logged. This file uses the levels "Error", "Warning" and "Log".
    /// </summary>
    private static List<string> Logged(string level)
    {
        return UnityHost.Logs.Where(l => l.Key == level).Select(l => l.Value).ToList();
    }

    [Fact]
    public void InitWithNoSavedLanguageLoadsTheDefaultLocale()
    {
        LocalizationManager.Init();
        // Save data is initialised again after Init, so the language Init chose is read back
        // through SaveGameGlobals rather than from the manager.
        SaveGames.Init();
        Assert.Equal("English", SaveGameGlobals.Instance.Language);
        // Init only starts the load: the locale is not ready until host frames run, so RunUntil
        // polls it with a limit of 10.
        Assert.False(LocalizationManager.IsLocaleInitialized());
        Assert.True(UnityHost.RunUntil(LocalizationManager.IsLocaleInitialized, 10));
        StringSizePair loading = LocalizationManager.GetLocalizedText("LOADING");
        Assert.Equal("LOADING", loading.str);
        // The font size comes from the entry's header in the locale text, not from a default.
        Assert.Equal(32, loading.fontSize);
        Assert.Equal("Enjoying the game?\nPlease rate it!", LocalizationManager.GetLocalizedText("RATE_SCREEN_TEXT").str);
        Assert.Equal("TAP TO CONTINUE", LocalizationManager.GetLocalizedText("LOADING_CONTINUE_IOS").str);
        // A normal default load must log neither errors nor warnings.
        Assert.Empty(Logged("Error"));
        Assert.Empty(Logged("Warning"));
    }

    [Fact]
    public void InitTakesTheDeviceLanguageOnlyWhenTheBuildSupportsIt()
    {
        Application.systemLanguage = SystemLanguage.French;
        LocalizationManager.Init();
        Assert.Equal("French", LocalizationManager.Language);
        Assert.True(UnityHost.RunUntil(LocalizationManager.IsLocaleInitialized, 10));
        Assert.Equal("CHARGEMENT", LocalizationManager.GetLocalizedText("LOADING").str);
        Assert.Equal("Le jeu vous plaît ?\nNotez-le !", LocalizationManager.GetLocalizedText("RATE_SCREEN_TEXT").str);
        Assert.Equal("TOUCHEZ POUR CONTINUER", LocalizationManager.GetLocalizedText("LOADING_CONTINUE_IOS").str);
        // German is not accepted by this build, so Init falls back to English instead of keeping
        // French.
        Application.systemLanguage = SystemLanguage.German;
        LocalizationManager.Init();
        Assert.Equal("English", LocalizationManager.Language);
    }

    [Fact]
    public void ParserAppliesModifiersPlatformsSubstitutesAndDuplicates()
    {
        // Each entry is a header ";ID|size|modifiers|" followed by text lines. With modifier U,
        // "hello" and "world" become "HELLO@@WORLD". A PC entry is dropped on this platform.
        // "IOS:UP" makes SUB the very same object as UP. A second UP with other text logs a
        // duplicate error while the first one, size 20, is kept. BARE has no closing '|' and is
        // still read.
        Dictionary<string, StringSizePair> entries = LprojParser.ParseLORVOZAFormatWithFile(
            ";UP|20|U|\nhello\nworld\n;PCONLY|30|PC|\npc text\n;SUB|40|IOS:UP|\nown text\n;UP|50||\nagain\n;BARE|20|U\nbare text\n");
        Assert.Equal("HELLO@@WORLD", entries["UP"].str);
        Assert.Equal(20, entries["UP"].fontSize);
        Assert.Equal("BARE TEXT", entries["BARE"].str);
        Assert.False(entries.ContainsKey("PCONLY"));
        Assert.Same(entries["UP"], entries["SUB"]);
        Assert.Contains(Logged("Error"), e => e.StartsWith("Duplicate Key (UP) - DIFFERENT TEXT"));
    }

    [Fact]
    public void ParserStopsAtABadFontSizeWithTheEntriesReadSoFar()
    {
        // The non-numeric size "big" ends parsing. The FormatException is logged at Log level,
        // only A (read before it) is returned, and C after it is lost.
        Dictionary<string, StringSizePair> entries = LprojParser.ParseLORVOZAFormatWithFile(";A|10||\na\n;B|big||\nb\n;C|10||\nc\n");
        Assert.Equal(new[] { "A" }, entries.Keys.ToArray());
        Assert.Contains(Logged("Log"), l => l.StartsWith("Exception: System.FormatException"));
    }

    [Fact]
    public void UnknownAndEmptyIdsGiveAPlaceholderAndWarnOnce()
    {
        // InitLocalization installs the given text at once, so no frames need to run before
        // lookups.
        LocalizationManager.InitLocalization(";OK|30||\nOK\n");
        StringSizePair missing = LocalizationManager.GetLocalizedText("NOPE");
        LocalizationManager.GetLocalizedText("NOPE");
        // An unknown id gives "ID : " plus the id at size 28, and an empty id shows "<Empty
        // String>". NOPE is asked for twice, yet only one warning appears, and the empty id logs
        // none.
        Assert.Equal("ID : NOPE", missing.str);
        Assert.Equal(28, missing.fontSize);
        Assert.Equal("ID : <Empty String>", LocalizationManager.GetLocalizedText("").str);
        Assert.Equal(new[] { "ID: NOPE" }, Logged("Warning"));
    }

    [Fact]
    public void TextMeshFromLocaleUsesTheFontPrefabScaledBySize()
    {
        // The font size sets the y scale at size over 100: 32 gives 0.32. The font name picks the
        // prefab. An unknown name returns null and logs "Font does not exist".
        LocalizationManager.InitLocalization(";LOADING|32|U|\nLoading\n");
        GameObject text = LocalizationManager.CreateTextMeshFromLocale("LOADING", "TextLithosBlack");
        Assert.Equal("LOADING", text.GetComponent<TextMesh>().text);
        Assert.Equal(0.32f, text.transform.localScale.y, 4);
        Assert.Null(LocalizationManager.CreateTextMeshFromLocale("LOADING", "NoSuchFont"));
        Assert.Contains("Font does not exist", Logged("Log"));
    }
}
