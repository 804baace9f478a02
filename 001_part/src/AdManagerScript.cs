/*
 * Shows, hides and refreshes an Android AdMob banner through AdMobAndroid, placed by inspector
 * alignment and offset. Start stores the component in a static instance, keeps it across scene
 * loads, initialises the SDK and may show the banner. The static ShowAd, HideAd, RefreshAd and
 * GetBannerRect forward to that instance, so Start must run first. The static IsBannerActive flag,
 * set only by ShowAd and HideAd, lets focus loss destroy the banner and resume recreate it. The
 * banner type and pixel position are worked out again on every show.
 */
using System.Collections.Generic;
using UnityEngine;

public class AdManagerScript : MonoBehaviour
{
    private static AdManagerScript _instance;

    /// <summary>
    /// Focus and pause handlers read this to decide whether to restore the banner; they never
    /// change it.
    /// </summary>
    public static bool IsBannerActive = false;
    public string AndroidPublisherID = null;
    public string iPhonePublisherID = null;
    public string iPadPublisherID = null;

    public List<string> androidTestDevices = null;
    public bool showAdOnLoad = true;

    /// <summary>
    /// Must be a key of androidBannerSize, or the lookup in GetBannerRectImpl throws
    /// KeyNotFoundException.
    /// </summary>
    public AdMobAndroidAd androidTabletBannerType = AdMobAndroidAd.tablet300x250;
    public AdMobBannerType iPadBannerType = AdMobBannerType.iPad_728x90;

    /// <summary>
    /// The member order matters: the ordinal divided by 2 gives 0, 0.5 or 1 of the free horizontal
    /// space.
    /// </summary>
    public enum HorizontalPosition
    {
        Left,
        Center,
        Right
    };

    public HorizontalPosition horizontalPosition = HorizontalPosition.Center;
    public VerticalPosition verticalPosition = VerticalPosition.Bottom;

    /// <summary>
    /// Top, Center and Bottom map to 0, 0.5 and 1 of the free vertical space, as in
    /// HorizontalPosition.
    /// </summary>
    public enum VerticalPosition
    {
        Top,
        Center,
        Bottom
    };

    /// <summary>
    /// Added in pixels after alignment.
    /// </summary>
    public Vector2 adOffset = Vector2.zero;

    /// <summary>
    /// A value of 0 means not fetched yet, so the density is read from the SDK once.
    /// </summary>
    float screenDensity = 0;

    /// <summary>
    /// Sizes are multiplied by screenDensity for placement, but width and height are returned
    /// unscaled.
    /// </summary>
    static readonly IDictionary<AdMobAndroidAd, Vector2> androidBannerSize = 
        new Dictionary<AdMobAndroidAd, Vector2>()
    {
        { AdMobAndroidAd.phone320x50, new Vector2(320, 50) },
        { AdMobAndroidAd.tablet300x250, new Vector2(300, 250) },
        { AdMobAndroidAd.tablet468x60, new Vector2(468, 60) },
        { AdMobAndroidAd.tablet728x90, new Vector2(728, 90) }
    };

    // Running on a tablet?
    bool IsTablet
    {
        // Size in inches is pixels divided by dpi, and 6 inches on either side counts as a tablet;
        // for example, 1200x1920 at 240 dpi gives 5x8 inches, so it is a tablet.
        get
        {
            float width = Screen.width / Screen.dpi;
            float height = Screen.height / Screen.dpi;

            if (width >= 6f || height >= 6f)
            {
                return true;
            }

            return false;
        }
    }

    public string PublisherID
    {
        get { return AndroidPublisherID; }
    }

    public void Start()
    {
        // Each Start overwrites _instance, so the component that started last is the one used.
        DontDestroyOnLoad(gameObject);
        _instance = this;

        AdMobAndroid.init(PublisherID);

        if (showAdOnLoad)
        {
            ShowAd();
        }
    }

    /// <summary>
    /// This destroys the banner but leaves IsBannerActive true, so a later resume recreates it.
    /// </summary>
    void OnApplicationFocus(bool isFocus)
    {
        if (!isFocus && IsBannerActive)
        {
            HideAdImpl();
        }
  }

    void OnApplicationPause(bool isPaused) 
    {
        if (!isPaused && IsBannerActive)
        {
            ShowAdImpl();
        }
    }

    /// <summary>
    /// Throws NullReferenceException if no Start has set _instance yet.
    /// </summary>
    public static void ShowAd()
    {
        _instance.ShowAdImpl();
        IsBannerActive = true;
    }

    public static void HideAd()
    {
        _instance.HideAdImpl();
        IsBannerActive = false;
    }

    public static void RefreshAd()
    {
        _instance.RefreshAdImpl();
    }

    public static void GetBannerRect(out float posX, out float posY, out float width, out float height)
    {
        _instance.GetBannerRectImpl(out posX, out posY, out width, out height);
    }
    
    void ShowAdImpl()
    {
        float posX;
        float posY;
        float width;
        float height;
        GetBannerRectImpl(out posX, out posY, out width, out height);

        // This is the same choice that GetBannerRectImpl makes.
        AdMobAndroidAd bannerType = IsTablet ? androidTabletBannerType : AdMobAndroidAd.phone320x50;

        AdMobAndroid.createBanner(bannerType, posX, posY);
    }

    void HideAdImpl()
    {
        AdMobAndroid.destroyBanner();
    }

    void RefreshAdImpl()
    {
        AdMobAndroid.refreshAd();
  }

    void GetBannerRectImpl(out float posX, out float posY, out float width, out float height)
    {
        AdMobAndroidAd bannerType = IsTablet ? androidTabletBannerType : AdMobAndroidAd.phone320x50;

        if (screenDensity == 0)
        {
            screenDensity = AdMobAndroid.getScreenDensity();
        }

        // For a phone at density 2 on a 1080-pixel-wide screen with Center alignment: (1080 -
        // 320*2) * 0.5 = 220.
        posX = (Screen.width - androidBannerSize[bannerType].x * screenDensity) * ((int)horizontalPosition / 2f) + adOffset.x;
        posY = (Screen.height - androidBannerSize[bannerType].y * screenDensity) * ((int)verticalPosition / 2f) + adOffset.y;
        width = androidBannerSize[bannerType].x;
        height = androidBannerSize[bannerType].y;
    }
}
