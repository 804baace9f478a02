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
        public static string temporaryCachePath = Path.GetTempPath();
        public static string dataPath = AppContext.BaseDirectory;
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static bool isEditor;
        public static bool runInBackground;
        public static int targetFrameRate = -1;
        public static string unityVersion = "4.6.0";

        public static string loadedLevelName { get; private set; } = string.Empty;
        public static int loadedLevel { get; private set; } = -1;

        public static bool isPlaying
        {
            get { return true; }
        }

        public static bool isLoadingLevel
        {
            get { return false; }
        }

        public static int levelCount
        {
            get { return World.SceneOrder.Count; }
        }

        /// <summary>The machine's UI language (LC_ALL, LC_MESSAGES, LANG), as the player takes the device's; Unknown for one it does not name.</summary>
        public static SystemLanguage systemLanguage = ParseLanguage(CultureInfo.CurrentUICulture.EnglishName);

        private static SystemLanguage ParseLanguage(string name)
        {
            SystemLanguage language;
            return Enum.TryParse(name.Split(' ')[0], out language) ? language : SystemLanguage.Unknown;
        }

        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        internal static void SetLoadedLevel(string name, int index)
        {
            loadedLevelName = name;
            loadedLevel = index;
        }

        public static void LoadLevel(string name)
        {
            World.LoadLevel(name, null);
        }

        public static void LoadLevel(int index)
        {
            World.LoadLevel(World.SceneOrder[index], null);
        }

        public static void LoadLevelAdditive(string name)
        {
            World.LoadLevel("+" + name, null);
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            AsyncOperation op = new AsyncOperation();
            World.LoadLevel(name, op);
            return op;
        }

        public static AsyncOperation LoadLevelAdditiveAsync(string name)
        {
            AsyncOperation op = new AsyncOperation();
            World.LoadLevel("+" + name, op);
            return op;
        }

        public static void OpenURL(string url)
        {
            UnityHost.Record("OpenURL " + url);
        }

        public static void Quit()
        {
            UnityHost.Record("Quit");
            UnityHost.Quit();
        }

        public static void CaptureScreenshot(string filename)
        {
            UnityHost.Record("CaptureScreenshot " + filename);
        }

        public static void ExternalCall(string functionName, params object[] args)
        {
            UnityHost.Record("ExternalCall " + functionName);
        }
    }
}
