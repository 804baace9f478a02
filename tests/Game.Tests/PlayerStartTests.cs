using System;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// What the tests that start the game share: a fresh world with the example's scenes, whose metrics
/// client posts to an in-process metrics server.
/// </summary>
public abstract class PlayerStartTests : IDisposable
{
    protected readonly MetricsServer server = new MetricsServer { Echo = false }.Start();

    protected PlayerStartTests()
    {
        UnityHost.Reset();
        // The locale stays installed for the whole run; each test starts without one.
        typeof(LocalizationManager).GetField("mCurrentLocale", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        PlayerScenes.Register(server.Url);
    }

    /// <summary>Boots as the start does, until the locale is installed.</summary>
    protected static void Boot()
    {
        Application.LoadLevel(PlayerScenes.First);
        Assert.True(UnityHost.RunUntil(LocalizationManager.IsLocaleInitialized, 100));
    }

    public virtual void Dispose()
    {
        MetricsManagerScript.ClientConfigReceivedEvent -= Coupons.OnClientConfigReceived;
        PauseManager.Instance().DeactivatePause();
        server.Dispose();
    }
}
