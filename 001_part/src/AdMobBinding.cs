/*
 * Static AdMob calls for banners, orientation, interstitials and download registration. Every body
 * is empty, so the calls do nothing and isInterstitialAdReady always returns false.
 */
using UnityEngine;

public class AdMobBinding
{
    public static void init(string publisherId) { }

    public static void createBanner(AdMobBannerType bannerType, float xPos, float yPos) { }

    public static void destroyBanner() { }

    public static void rotateToOrientation(DeviceOrientation orientation) { }

    public static void requestInterstitalAd(string interstitialUnitId) { }

    public static bool isInterstitialAdReady() { return false; }

    public static void showInterstitialAd() { }

    public static void registerAppDownloadWithiTunesAppId(string iTunesAppId) { }

    public static void registerAppDownloadWithAdMobSiteId() { }
}
