/*
 * Serves build settings as static members: some are fixed constants, and others are read lazily
 * from text assets under BuildConfig. The nested BuildConfig class and the outer class each keep
 * their own init flag. Each getter of a loaded value first calls its class's InitCustomConfig
 * while that flag is false. That method loads the asset through AssetLoader, parses it with
 * ConfigManager into nodes, and copies values for known node names into private fields. Unknown
 * names are ignored, so a field keeps its default when the asset lacks that key; Locale answers
 * language support through a bit mask.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Debug = UnityEngine.Debug;
using Event = Metrics.Event;
using Integer = Metrics.Integer;

public static class ConfigSwitcher {
    /// <summary>
    /// Compile-time constants: their values are baked into every reader, so changing one needs a
    /// rebuild.
    /// </summary>
    public class WIP {
        public const bool IsNewWorkFlowDisabled = false;
        public const int LastFreemiumLevel = 8;
        public const int FreemiumRateLevel = 6;
    }

    /// <summary>
    /// Loads the BuildConfig/BuildConfig asset on its own, apart from the outer class, which reads
    /// the same asset for different keys.
    /// </summary>
    public static class BuildConfig {
        private static string _FreemiumProductIdentifier = String.Empty;
        private static string _NileChaosProductIdentifier = String.Empty;
        private static string _AchievementPrefix = String.Empty;

        /// <summary>
        /// Maps a product identifier to an episode name; FillDictionary rebuilds it after each
        /// successful load.
        /// </summary>
        private static Dictionary<string, string> mIdentifierToEpisodeName = new Dictionary<string, string>();
        private static bool mIsInit = false;
        private static bool _isFreemium;
        private static bool _fakeAppPurchase;
        private static bool _isiPad;

        /// <summary>
        /// If the asset is missing, the error is logged and mIsInit stays false, so every later
        /// property read loads and logs again.
        /// </summary>
        private static void InitCustomConfig() {
            TextAsset configFile = AssetLoader.Load<TextAsset>("BuildConfig/BuildConfig");

            List<Node> configNodes = null;
            if (configFile != null) {
                configNodes = ConfigManager.getConfig(configFile);
                foreach (Node node in configNodes) {
                    ValueNode valueNode = node as ValueNode;
                    if (valueNode != null) {
                        switch (node.name) {
                        // ISFREEMIUM, FAKEAPPPURCHASE and ISIPAD are read through BoolNode; the
                        // three identifier keys take the node's string value.
                        case "ISFREEMIUM":
                            _isFreemium = (valueNode as BoolNode).boolValue;
                            break;
                        case "FAKEAPPPURCHASE":
                            _fakeAppPurchase = (valueNode as BoolNode).boolValue;
                            break;
                        case "ISIPAD":
                            _isiPad = (valueNode as BoolNode).boolValue;
                            break;
                        case "FREEMIUMPRODUCTIDENTIFIER":
                            _FreemiumProductIdentifier = valueNode.value;
                            break;
                        case "NILECHAOSPRODUCTIDENTIFIER":
                            _NileChaosProductIdentifier = valueNode.value;
                            break;
                        case "ACHIEVEMENTPREFIX":
                            _AchievementPrefix = valueNode.value;
                            break;
                        default:
                            break;
                        }
                    }
                }
                // Must be set before FillDictionary, which reads the FreemiumProductIdentifier
                // getter; with the flag still false, that getter would call InitCustomConfig again
                // and recurse.
                mIsInit = true;
                FillDictionary();
            } else {
                Debug.LogError("Unable to find the Build Config");
            }
        }

        private static void FillDictionary() {
            // A fresh dictionary on each load, so reloading after Reset cannot hit a duplicate-key
            // error from Add.
            mIdentifierToEpisodeName = new Dictionary<string, string>();

            // Only one entry: the freemium product identifier maps to "Default".
            mIdentifierToEpisodeName.Add(FreemiumProductIdentifier, "Default");
        }

        /// <summary>
        /// An unknown identifier logs an error and returns "ERROR". If the config asset never
        /// loaded, the dictionary is still empty here, so every identifier is unknown.
        /// </summary>
        public static string GetEpisodeName(string identifier) {
            if (!mIsInit) {
                InitCustomConfig();
            }

            if (mIdentifierToEpisodeName.ContainsKey(identifier)) {
                return mIdentifierToEpisodeName[identifier];
            }
            Debug.LogError("NO EPISODE WITH THIS ID HAS BEEN FOUND");
            return "ERROR";
        }

        /// <summary>
        /// Every getter loads on first use, so reading any one of them fills all the fields at
        /// once.
        /// </summary>
        public static bool isFreemium {
            get {
                if (!mIsInit) {
                    InitCustomConfig();
                }
                return _isFreemium;
            }
        }
        public static bool fakeAppPurchase {
            get {
                if (!mIsInit) {
                    InitCustomConfig();
                }
                return _fakeAppPurchase;
            }
        }
        public static bool isiPad {
            get {
                if (!mIsInit) {
                    InitCustomConfig();
                }
                return _isiPad;
            }
        }
        public static string FreemiumProductIdentifier {
            get {
                if (!mIsInit) {
                    InitCustomConfig();
                }
                return _FreemiumProductIdentifier;
            }
        }
        /// <summary>
        /// Exposes the NILECHAOSPRODUCTIDENTIFIER value under a different name.
        /// </summary>
        public static string FirstPurchasableContent {
            get {
                if (!mIsInit) {
                    InitCustomConfig();
                }
                return _NileChaosProductIdentifier;
            }
        }
        public static string AchievementPrefix {
            get {
                if (!mIsInit) {
                    InitCustomConfig();
                }
                return _AchievementPrefix;
            }
        }

        /// <summary>
        /// Only clears the flag, so the next read reloads; fields whose keys are absent from the
        /// reloaded asset keep their old values.
        /// </summary>
        public static void Reset() {
            mIsInit = false;
        }
    }

    // Language Config
    public class Locale {
        /// <summary>
        /// Each language is one bit, so a set of languages is a bitwise OR, e.g. English | French =
        /// 1 | 2 = 3.
        /// </summary>
        [Flags]
        public enum Language {
            English = 1 << 0,
            French = 1 << 1,
            Italian = 1 << 2,
            German = 1 << 3,
            Spanish = 1 << 4,
            Dutch = 1 << 5,
            Portuguese = 1 << 6,
            Swedish = 1 << 7,
            Danish = 1 << 8,
            Japanese = 1 << 9
        }

        /// <summary>
        /// Ways to choose the starting language: from the config file, from the OS language, or one
        /// fixed language.
        /// </summary>
        public enum SelectionType {
            ConfigFile,
            DefaultOSLanguage,
            DefaultEnglish,
            DefaultFrench,
            DefaultItalian,
            DefaultGerman,
            DefaultSpanish,
            DefaultDutch,
            DefaultPortuguese,
            DefautlSwedish,
            DefaultDanish,
            DefaultJapanese
        }

        /// <summary>
        /// Being const false, CanChangeLanguage below is fixed for the whole build.
        /// </summary>
        private const bool canChangeLanguage = false;

        public const Language SupportedLanguage = Language.English
                                                  | Language.French;
        private const SelectionType defaultLanguage = SelectionType.ConfigFile;

        public static bool CanChangeLanguage {
            get { return canChangeLanguage; }
        }

        public static SelectionType DefaultLanguage {
            get { return defaultLanguage; }
        }

        /// <summary>
        /// True when every bit of language is in SupportedLanguage (3): French (2) gives 3 &amp; 2
        /// = 2, so true; English | German (9) gives 3 &amp; 9 = 1, not 9, so false; a value of 0
        /// gives 0 == 0 and passes.
        /// </summary>
        public static bool IsLanguageSupported(Language language) {
            return (SupportedLanguage & language) == language;
        }
    }

    public const string GameSavePathSuffix = "_Devel";
    public static readonly float TimeScale = 1.0f;
    public const bool OverlayCheckerPattern = false;
    public const bool OverlayDebug = false;
    public const bool RecordAssetPreload = false;
    public const bool DisableAssetPreload = true;
    public const bool ForceResourceUnload = false;
    public const bool isMarketDealShuffled = false;

    /// <summary>
    /// Checks Application.platform, so this is true only inside the editor on macOS or Windows.
    /// </summary>
    public static bool IsUnityEditor { get { return Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor; } }
    /// <summary>
    /// Hard-coded false; IsExtraLevels and IsSplashScreenDisabled below are derived from it.
    /// </summary>
    public static bool IsLoadFromSVN {
        get {
            return false;
        }
    }
    public static bool IsLevelEditor {
        get {
            return false;
        }
    }

    public static bool IsLevelBalancingLog {
        get {
            return false;
        }
    }

    public static readonly string PROJECT_NAME = "CavemanProphecy";
    public static readonly string AssetServer_Address = "203.0.113.10";
    public static readonly string AssetServer_Port = "10733";
    public static readonly string AssetServer_User = "example_user";
    public static readonly string AssetServer_Pwd = "<ASSET_SERVER_PASSWORD>";
    public static readonly string AssetServer_Project = "caveman__3_5_";

    /// <summary>
    /// Uses the outer class's lazily loaded ISPELLARAREVIEWBUILD value, not BuildConfig's.
    /// </summary>
    public static bool IsPellaRaReviewBuild {
        get {
            if (!mIsInit) {
                InitCustomConfig();
            }
            return _IsPellaRaReviewBuild;
        }
    }
    public static readonly bool IsTranslatedLanguageOnly = true;
    public static readonly bool IsCinematicDisabled = false;
    /// <summary>
    /// Static readonly fields are fixed once at type initialization, so this is false because
    /// IsLoadFromSVN returns false.
    /// </summary>
    public static readonly bool IsExtraLevels = IsLoadFromSVN;
    public static readonly bool IsSerializationDisabled = false;
    public static readonly bool IsLogSpriteUsage = false;
    /// <summary>
    /// Evaluated once at type initialization; the other two terms are false, so only IsUnityEditor
    /// decides it.
    /// </summary>
    public static readonly bool IsSplashScreenDisabled = IsLevelEditor || IsLoadFromSVN || IsUnityEditor;
    public static readonly bool IsSoundsDisabled = false;
    public static readonly bool IsShowingGameCenterDebug = false;

    /// <summary>
    /// Defaults that stay in place when the assets lack a key or fail to load.
    /// </summary>
    private static bool _IsCheatEnabled = false;
    private static bool _IsScenarioDisabled = false;
    private static bool _IsPellaRaReviewBuild = false;
    private static string _VersionTag = String.Empty;
    /// <summary>
    /// Public fields, also wrapped by properties below; no config asset sets them.
    /// </summary>
    public static bool _isDisplayBuildingColliderBox = false;
    public static bool _simulate_iPhoneScreenSpace = false;

    /// <summary>
    /// Separate from BuildConfig's flag; it becomes true when either of the two assets loads.
    /// </summary>
    private static bool mIsInit = false;

    public static bool IsCheatEnabled {
        get {
            if (!mIsInit) {
                InitCustomConfig();
            }
            return _IsCheatEnabled;
        }
    }

    /// <summary>
    /// Follows Debug.isDebugBuild, not the config assets.
    /// </summary>
    public static bool IsTutoSkipEnabled {
        get {
            return Debug.isDebugBuild;
        }
    }

    public static bool IsScenarioDisabled {
        get {
            if (!mIsInit) {
                InitCustomConfig();
            }
            // IsLevelEditor returns false, so the result is the loaded or assigned field.
            return IsLevelEditor || _IsScenarioDisabled;
        }
        // A value set before the first read is overwritten if that read loads an asset containing
        // ISSCENARIODISABLED.
        set {
            _IsScenarioDisabled = value;
        }
    }

    public static string VersionTag {
        get {
            if (!mIsInit) {
                InitCustomConfig();
            }
            return _VersionTag;
        }
    }

   

    public static bool isDisplayBuildingColliderBox {
        get { return _isDisplayBuildingColliderBox; }
        set { _isDisplayBuildingColliderBox = value; }
    }

    public static bool simulate_iPhoneScreenSpace {
        get { return _simulate_iPhoneScreenSpace; }
        set { _simulate_iPhoneScreenSpace = value; }
    }

    /// <summary>
    /// Loads two assets in order; a key present in both ends with the value from VersionTag, the
    /// second. A missing asset only logs an error.
    /// </summary>
    static private void InitCustomConfig() {
        InitCustomConfig("BuildConfig/BuildConfig");
        InitCustomConfig("BuildConfig/VersionTag");
    }

    static private void InitCustomConfig(string configFile) {
        TextAsset configAsset = AssetLoader.Load<TextAsset>(configFile);

        List<Node> configNodes = null;
        if (configAsset != null) {
            configNodes = ConfigManager.getConfig(configAsset);
            foreach (Node node in configNodes) {
                // Nodes that are not ValueNode are skipped; each known name sets its field.
                if (node is ValueNode) {
                    switch (node.name) {
                    case "ISCHEATENABLED":
                        _IsCheatEnabled = (node as BoolNode).boolValue;
                        break;
                    case "ISSCENARIODISABLED":
                        _IsScenarioDisabled = (node as BoolNode).boolValue;
                        break;
                    case "ISPELLARAREVIEWBUILD":
                        _IsPellaRaReviewBuild = (node as BoolNode).boolValue;
                        break;
                    case "VERSIONTAG":
                        _VersionTag = (node as ValueNode).value;
                        break;
                    default:
                        break;
                    }
                }
            }
            mIsInit = true;
        } else {
            Debug.LogError("Unable to find the Build Config");
        }
    }
}
