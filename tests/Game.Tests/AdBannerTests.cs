/*
 * Checks that the ad manager drives the AdMob Android plugin. Settings made before the first frame
 * decide what Start does, and each test reads the plugin's recorded calls and the static
 * IsBannerActive flag. Banner placement comes from the screen size, the density derived from dpi,
 * the chosen edges and adOffset.
 */
using UnityEngine;
using Xunit;

public class AdBannerTests
{
    public AdBannerTests()
    {
        UnityHost.Reset();
        UnityHost.SetScreen(800, 480, 240f);
        AdMobAndroid.Calls.Clear();
        // IsBannerActive is static and outlives a test, so it is cleared here.
        AdManagerScript.IsBannerActive = false;
    }

    static AdManagerScript AddManager(bool showAdOnLoad)
    {
        AdManagerScript ads = new GameObject("Ads").AddComponent<AdManagerScript>();
        ads.AndroidPublisherID = "pub-123";
        ads.showAdOnLoad = showAdOnLoad;
        ads.adOffset = new Vector2(4, -2);
        // One frame runs Start with the fields above already set.
        UnityHost.RunFrames(1);
        return ads;
    }

    [Fact]
    public void StartInitialisesThePluginShowsTheBannerAndSurvivesASceneLoad()
    {
        UnityHost.RegisterScene("Menu", () => { });
        AdManagerScript ads = AddManager(true);

        Assert.Equal("init pub-123", AdMobAndroid.Calls[0]);
        Assert.Contains(AdMobAndroid.Calls, c => c.StartsWith("createBanner "));
        Assert.True(AdManagerScript.IsBannerActive);

        Application.LoadLevel("Menu");
        UnityHost.RunFrames(2);
        // A destroyed Unity object compares equal to null, so this shows the manager survived the
        // scene load.
        Assert.True(ads != null);
    }

    [Fact]
    public void WithoutShowAdOnLoadNoBannerIsCreated()
    {
        AddManager(false);

        Assert.Equal(new[] { "init pub-123" }, AdMobAndroid.Calls);
        Assert.False(AdManagerScript.IsBannerActive);
    }

    [Fact]
    public void PhoneGetsThe320x50BannerPlacedByPositionDensityAndOffset()
    {
        // 800x480 at 240 dpi: 3.3 inches wide, a phone; density 1.5, so the banner covers 480x75 pixels.
        AddManager(true);

        // x = (800 − 480) / 2 + 4 = 164 and y = 480 − 75 − 2 = 403: bottom centre in pixels, moved
        // by adOffset, while GetBannerRect gives the size as 320x50.
        Assert.Contains("createBanner phone320x50 164 403", AdMobAndroid.Calls);
        float x, y, w, h;
        AdManagerScript.GetBannerRect(out x, out y, out w, out h);
        Assert.Equal(new[] { 164f, 403f, 320f, 50f }, new[] { x, y, w, h });
    }

    [Fact]
    public void TabletGetsTheTabletBannerType()
    {
        // 1280x800 at 160 dpi: 8 inches wide, a tablet; density 1.
        UnityHost.SetScreen(1280, 800, 160f);
        AdManagerScript ads = new GameObject("Ads").AddComponent<AdManagerScript>();
        ads.androidTabletBannerType = AdMobAndroidAd.tablet728x90;
        ads.horizontalPosition = AdManagerScript.HorizontalPosition.Right;
        ads.verticalPosition = AdManagerScript.VerticalPosition.Top;
        UnityHost.RunFrames(1);

        // x = 1280 − 728 = 552 at the right edge and y = 0 at the top; no offset is set.
        Assert.Contains("createBanner tablet728x90 552 0", AdMobAndroid.Calls);
        float x, y, w, h;
        AdManagerScript.GetBannerRect(out x, out y, out w, out h);
        Assert.Equal(new[] { 552f, 0f, 728f, 90f }, new[] { x, y, w, h });
    }

    [Fact]
    public void HideShowAndRefreshGoToThePlugin()
    {
        AddManager(false);

        AdManagerScript.ShowAd();
        Assert.True(AdManagerScript.IsBannerActive);
        AdManagerScript.HideAd();
        Assert.False(AdManagerScript.IsBannerActive);
        AdManagerScript.RefreshAd();

        // Only showing asks the plugin for the density, and hiding destroys the banner.
        Assert.Equal(new[] { "init pub-123", "getScreenDensity", "createBanner phone320x50 164 403", "destroyBanner", "refreshAd" },
            AdMobAndroid.Calls);
    }

    [Fact]
    public void LosingFocusHidesTheBannerAndResumingShowsItAgain()
    {
        AddManager(true);
        AdMobAndroid.Calls.Clear();

        UnityHost.SendToAll("OnApplicationFocus", false);
        Assert.Equal(new[] { "destroyBanner" }, AdMobAndroid.Calls);
        // Losing focus destroys the banner but leaves IsBannerActive set, which is what makes the
        // resume below create it again in the same place.
        Assert.True(AdManagerScript.IsBannerActive);

        UnityHost.SendToAll("OnApplicationPause", false);
        Assert.Equal(new[] { "destroyBanner", "createBanner phone320x50 164 403" }, AdMobAndroid.Calls);
    }

    [Fact]
    public void AfterHideAdFocusEventsLeaveTheBannerAlone()
    {
        AddManager(true);
        AdManagerScript.HideAd();
        AdMobAndroid.Calls.Clear();

        UnityHost.SendToAll("OnApplicationFocus", false);
        UnityHost.SendToAll("OnApplicationPause", false);
        // HideAd cleared the flag, so neither event reaches the plugin.
        Assert.Empty(AdMobAndroid.Calls);
    }
}
