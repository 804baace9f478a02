public static class Metrics {
    /// <summary>
    /// Codes run without gaps from 0x1d8 to 0x20b, and 0x1dd equals 0x01dd. Integer continues at
    /// 0x20c, so new Event codes go on after Integer's codes.
    /// </summary>
    public enum Event {
        ContinueYesClicked = 0x01d8,
        ApplicationStart = 0x01d9,
        AnimalClicked = 0x01da,
        BuildingDestroyed = 0x01db,
        EmbelishDestroyed = 0x01dc,
        MarketBuild = 0x1dd,
        TempleBuild = 0x01de,
        PortActivated = 0x01df,
        WorkerBought = 0x01e0,
        PriestBought = 0x01e1,
        CamelMount = 0x01e2,
        ElephantMount = 0x1e3,
        ThiefCaughtBefore = 0x01e4,
        ThiefCaughtAfter = 0x1e5,
        ThiefSucceed = 0x1e6,
        ActionCancelled = 0x1e7,
        GoldScarabObtained = 0x1e8,
        CatClicked = 0x1e9,
        CutsceneSkip = 0x01ea,
        RestartFromPause = 0x01eb,
        RestartFromEarlyPause = 0x1ec,
        WorldMapFromPause = 0x1ed,
        GamePaused = 0x1ee,
        RestartFromEnd = 0x01ef,
        MyCityClicked = 0x01f0,
        ContinueNoClicked = 0x1f1,
        ProfileDeleted = 0x1f2,
        ProfileCreated = 0x1f3,
        CreditsClicked = 0x1f4,
        SettingClicked = 0x01f5,
        ProfileChanged = 0x01f6,
        FacebookAcceptPost = 0x1f7,
        SoundVolumeAdjusted = 0x01f8,
        MusicVolumeAdjusted = 0x1f9,
        WorldMapCinematic = 0x01fa,
        ScenarioSkip = 0x01fb,
        FullScenarioWatched = 0x01fc,
        LevelProgression = 0x01fd,
        RatePromptShown = 0x01fe,
        RatePromptDontAskAgain = 0x1ff,
        RatePromptRemindMeLater= 0x200,
        RatePromptWillOpenMarket = 0x201,
        CampFireBuilt = 0x202,
        CrystalBuilt = 0x203,
        StatueBuilt = 0x204,
        FountainBuilt = 0x205,
        GearsBuilt = 0x206,
        MusicalHornBuilt = 0x207,
        BuyClickedNoNetwork = 0x208,
        BuyClicked = 0x209,
        BannerShown = 0x20a,
        BannerClicked = 0x20b,
        WinsLevel = 0x20e,
        CATAPULT_SMOKE_BUILT = 0x20f,
        OP_MARKET_BOUGHT = 0x212,
        OP_SMOKER_BOUGHT = 0x213
    }

    /// <summary>
    /// These continue the same number run as Event, so both enums share one code space.
    /// </summary>
    public enum Integer {
        LevelTime = 0x20c,
		GooglePlayHasPreDownloaded = 0x20d
    }

    /// <summary>
    /// Metrics sent with a float value; codes go on in the same code space. None are defined yet.
    /// </summary>
    public enum Float {
    }

    /// <summary>
    /// Metrics sent with a string value; codes go on in the same code space. None are defined yet.
    /// </summary>
    public enum String {
    }

    public const int CurrentGroup = 10003;

}
