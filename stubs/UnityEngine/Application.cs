// Stand-in for the Unity engine: the player application (an Android build).
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "unity-standin-persistent");
        public static string streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        /// <summary>
        /// Fixed to Android here, whatever machine runs it; Unity reports the platform the player
        /// actually runs on.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.Android;
        /// <summary>The player is never the editor.</summary>
        public static bool isEditor { get { return false; } }

        public static string loadedLevelName { get; private set; } = string.Empty;

        /// <summary>The machine's UI language (LC_ALL, LC_MESSAGES, LANG), as the player takes the device's; Unknown for one it does not name.</summary>
        public static SystemLanguage systemLanguage = ParseLanguage(CultureInfo.CurrentUICulture.EnglishName);

        private static SystemLanguage ParseLanguage(string name)
        {
            SystemLanguage language;
            return Enum.TryParse(name.Split(' ')[0], out language) ? language : SystemLanguage.Unknown;
        }

        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        internal static void SetLoadedLevel(string name)
        {
            loadedLevelName = name;
        }

        public static void LoadLevel(string name)
        {
            World.LoadLevel(name, null);
        }

        public static void LoadLevelAdditive(string name)
        {
            World.LoadLevel("+" + name, null);
        }

        public static AsyncOperation LoadLevelAdditiveAsync(string name)
        {
            AsyncOperation op = new AsyncOperation();
            World.LoadLevel("+" + name, op);
            return op;
        }

        /// <summary>
        /// Only recorded: no browser or other app opens, unlike Unity.
        /// </summary>
        public static void OpenURL(string url)
        {
            UnityHost.Record("OpenURL " + url);
        }

        public static void Quit()
        {
            UnityHost.Record("Quit");
            UnityHost.Quit();
        }

        /// <summary>
        /// Only recorded: no image file is written, unlike Unity.
        /// </summary>
        public static void CaptureScreenshot(string filename)
        {
            UnityHost.Record("CaptureScreenshot " + filename);
        }
    }
}
