// Stand-in for the Unity engine: the calls that the host program and the tests make in the player's place (not Unity API).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class UnityHost
    {
        /// <summary>Every line that Debug printed, with its level ("Log", "Warning", "Error", "Exception").</summary>
        public static readonly List<KeyValuePair<string, string>> Logs = new List<KeyValuePair<string, string>>();

        /// <summary>What the game asked of the device and that the stand-in does not do: "OpenURL url", "Quit", ...</summary>
        public static readonly List<string> Recorded = new List<string>();

        /// <summary>Maps a host that the code names ("metrics.example") to one on this machine ("127.0.0.1:5000").</summary>
        public static readonly Dictionary<string, string> HostMap = new Dictionary<string, string>();

        /// <summary>True once the player has quit (Application.Quit or the host's Quit); the host then stops.</summary>
        public static bool HasQuit { get; private set; }

        /// <summary>A fresh start on an English device: no objects, empty PlayerPrefs, new data folders, frame count zero.</summary>
        public static void Reset()
        {
            string root = Path.Combine(Path.GetTempPath(), "unity-standin-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(root, "persistent"));
            Application.persistentDataPath = Path.Combine(root, "persistent");
            Screen.Set(1024, 768, 132f);
            Application.systemLanguage = SystemLanguage.English;
            Debug.isDebugBuild = false;
            Restart();
        }

        /// <summary>Like a restart of the player: the in-memory state goes, the files stay.</summary>
        public static void Restart()
        {
            World.Clear();
            PlayerPrefs.Unload();
            Time.Reset();
            Input.Reset();
            Logs.Clear();
            Recorded.Clear();
            HasQuit = false;
            Application.SetLoadedLevel(string.Empty);
        }

        /// <summary>Quits as the player does: OnApplicationQuit to every script, then PlayerPrefs saved. Once only.</summary>
        public static void Quit()
        {
            if (HasQuit)
            {
                return;
            }
            HasQuit = true;
            World.SendToAll("OnApplicationQuit", null);
            PlayerPrefs.Save();
        }

        public static void RegisterScene(string name, Action builder)
        {
            World.Builders[name] = builder;
            if (!World.SceneOrder.Contains(name))
            {
                World.SceneOrder.Add(name);
            }
        }

        public static void RunFrame()
        {
            World.RunFrame();
        }

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                World.RunFrame();
            }
        }

        /// <summary>Runs frames until that much scaled (or, when the time scale is 0, real) time has gone by.</summary>
        public static void RunSeconds(float seconds)
        {
            float end = Time.realtimeSinceStartup + seconds;
            while (Time.realtimeSinceStartup < end)
            {
                World.RunFrame();
            }
        }

        /// <summary>Runs frames until the condition holds; false if it still does not after maxFrames.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition())
                {
                    return true;
                }
                World.RunFrame();
            }
            return condition();
        }

        /// <summary>Sends a message to every script, as the native side does with UnitySendMessage or the OS with focus and pause.</summary>
        public static void SendToAll(string message, object value)
        {
            World.SendToAll(message, value);
        }

        public static void SetScreen(int width, int height, float dpi)
        {
            Screen.Set(width, height, dpi);
        }

        public static GameObject[] Objects()
        {
            return World.Objects.ToArray();
        }

        internal static void Log(string level, string text)
        {
            Logs.Add(new KeyValuePair<string, string>(level, text));
            Console.WriteLine("[" + level + "] " + text);
        }

        internal static void Record(string action)
        {
            Recorded.Add(action);
            Log("Log", "(stand-in) " + action);
        }
    }
}
