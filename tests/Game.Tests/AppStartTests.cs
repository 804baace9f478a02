/*
 * Boots the game through the registered player scenes and through Program.Main. The tests check
 * what the first scene sets up at once and what later frames finish. They also check how server
 * coupons and a stored purchase unlock DLC 0, and that the client config is cached for a start
 * without the server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class AppStartTests : PlayerStartTests
{
    private static void WritePurchasedSetting(int purchased)
    {
        // Writes an Android-style shared preferences file into a shared_prefs folder beside the
        // persistent data folder, holding only the _Purchased int.
        string folder = Path.Combine(Path.GetDirectoryName(Application.persistentDataPath), "shared_prefs");
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, "_GameSettings.xml"),
            "<?xml version='1.0' encoding='utf-8' standalone='yes' ?>\n<map>\n    <int name=\"_Purchased\" value=\"" + purchased + "\" />\n</map>\n");
    }

    [Fact]
    public void BootInitialisesTheGameAndAppliesServerCoupons()
    {
        server.ClientConfig["coupons"] = new List<object> { "CAVEMAN_FULLGAME" };
        Application.LoadLevel(PlayerScenes.First);
        Assert.NotNull(ProgressManager.CurrentProgress);
        Assert.NotNull(GameObject.Find("AudioManager"));
        Assert.NotNull(SpriteSet.InstanciateSprite("top_icon_steak"));
        // Loading the first scene sets things up at once, but the coupon and the locale are
        // applied only over later frames.
        Assert.Equal(0, SaveGameGlobals.Instance.DLCPurchased[0]);
        Assert.False(LocalizationManager.IsLocaleInitialized());

        UnityHost.RunFrame();
        Assert.Equal("1.0", AppInit.VersionTag);
        Assert.Equal(1, MetricsManagerScript.Version);

        // Waits up to 100 frames for the locale and the coupon's unlock; the Restart and
        // SaveGames.Init below show that the unlock was saved.
        Assert.True(UnityHost.RunUntil(() => LocalizationManager.IsLocaleInitialized() && SaveGameGlobals.Instance.DLCPurchased[0] == 1, 100));
        Assert.Equal("LOADING", LocalizationManager.GetLocalizedText("LOADING").str);
        UnityHost.Restart();
        SaveGames.Init();
        Assert.Equal(1, SaveGameGlobals.Instance.DLCPurchased[0]);
    }

    [Fact]
    public void StoredPurchaseUnlocksTheGame()
    {
        WritePurchasedSetting(0);
        Application.LoadLevel(PlayerScenes.First);
        Assert.Equal(0, SaveGameGlobals.Instance.DLCPurchased[0]);

        // A fresh world needs the scenes registered again before the second boot.
        UnityHost.Reset();
        PlayerScenes.Register(server.Url);
        WritePurchasedSetting(1);
        Application.LoadLevel(PlayerScenes.First);
        UnityHost.Restart();
        SaveGames.Init();
        Assert.Equal(1, SaveGameGlobals.Instance.DLCPurchased[0]);
    }

    [Fact]
    public void MainMenuNotificationLoadsTheMenuAndKeepsTheLastingObjects()
    {
        Application.LoadLevel(PlayerScenes.First);
        UnityHost.RunFrames(5);
        // The boot frames above must run first; the menu is loaded on the frame after this call.
        PlayerScenes.AfterBoot();
        UnityHost.RunFrame();
        Assert.Equal("Menu", Application.loadedLevelName);
        Assert.Null(GameObject.Find("AppInit"));
        foreach (string kept in new[] { "LORVOZAManager", "MetricsManager", "AdManager", "AudioManager", "IABAndroidManager" })
        {
            Assert.NotNull(GameObject.Find(kept));
        }
        Assert.True(MetricsManagerScript.IsAvailable);
    }

    /// <summary>Starts as a player does, with those input lines; gives what the start printed.</summary>
    private static string StartAndQuit(string metricsUrl, string input)
    {
        Environment.SetEnvironmentVariable("METRICS_URL", metricsUrl);
        Console.SetIn(new StringReader(input));
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            Program.Main(new string[0]);
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    [Fact]
    public void AnEmptyNameIsAskedAgainAndQuitKeepsTheClientConfigForAStartWithTheServerDown()
    {
        // GAME_DATA points the console start at the test's storage, so the second start can find
        // the cache that the first one wrote.
        Environment.SetEnvironmentVariable("GAME_DATA", Application.persistentDataPath);
        try
        {
            Assert.Contains("text   Error: Please enter a name.", StartAndQuit(server.Url, "text\nquit\n"));
            Assert.Contains(UnityHost.Logs, l => l.Value == "Got client config from server");
            UnityHost.Restart();
            MetricsManagerScript.ClientConfigReceivedEvent -= Coupons.OnClientConfigReceived;
            // With the server gone, the config can only come from the cache.
            server.Dispose();
            StartAndQuit(server.Url, "quit\n");
            Assert.Contains(UnityHost.Logs, l => l.Value == "Got client config from cache");
        }
        finally
        {
            // Both variables are cleared so that later tests do not start with them.
            Environment.SetEnvironmentVariable("GAME_DATA", null);
            Environment.SetEnvironmentVariable("METRICS_URL", null);
        }
    }
}
