// The start: plays the Unity player's part. It sets the screen and the data folders, registers a builder
// for each scene that the game loads, loads the first scene, runs frames and reads input lines:
//   click X Y | key NAME | text STRING | wait SECONDS | quit
// After each line it prints what the screen would show. It quits as the player does at `quit`, at the end of
// input or when the game calls Application.Quit.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
    private const int FramesPerLine = 10;

    public static int Main(string[] args)
    {
        UnityHost.SetScreen(1024, 768, 132);
        Application.persistentDataPath = Environment.GetEnvironmentVariable("GAME_DATA")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Game");
        Directory.CreateDirectory(Application.persistentDataPath);
        Application.streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        // The metrics client posts to METRICS_URL, or else to the metrics server stand-in started here.
        string metricsUrl = Environment.GetEnvironmentVariable("METRICS_URL");
        MetricsServer server = null;
        if (string.IsNullOrEmpty(metricsUrl))
        {
            server = new MetricsServer { Echo = false }.Start();
            metricsUrl = server.Url;
        }

        PlayerScenes.Register(metricsUrl);
        Application.LoadLevel(PlayerScenes.First);
        UnityHost.RunFrames(FramesPerLine);
        PlayerScenes.AfterBoot();
        UnityHost.RunFrames(FramesPerLine);
        PrintScreen();

        string line;
        while (!UnityHost.HasQuit && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            switch (words[0])
            {
                case "quit":
                    line = null;
                    break;
                case "click":
                    Input.QueueClick(float.Parse(words[1]), float.Parse(words[2]));
                    UnityHost.RunFrames(FramesPerLine);
                    break;
                case "key":
                    Input.QueueKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                    UnityHost.RunFrames(FramesPerLine);
                    break;
                case "text":
                    Input.QueueText(line.Trim().Substring(5));
                    UnityHost.RunFrames(FramesPerLine);
                    break;
                case "wait":
                    UnityHost.RunSeconds(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
                    break;
                default:
                    Console.WriteLine("unknown input: " + line);
                    continue;
            }
            if (line == null)
            {
                break;
            }
            PrintScreen();
        }
        UnityHost.Quit();
        if (server != null)
        {
            server.Dispose();
        }
        return 0;
    }

    /// <summary>The active text meshes and drawn objects, by name and text.</summary>
    private static void PrintScreen()
    {
        Console.WriteLine("--- screen (scene " + Application.loadedLevelName + ", frame " + Time.frameCount + ") ---");
        foreach (GameObject go in UnityHost.Objects().Where(o => o.activeInHierarchy))
        {
            TextMesh text = go.GetComponent<TextMesh>();
            Renderer renderer = go.GetComponent<Renderer>();
            if (text != null)
            {
                Console.WriteLine("text   " + go.name + ": " + text.text.Replace("\n", " / "));
            }
            else if (renderer != null && renderer.enabled)
            {
                Console.WriteLine("sprite " + go.name);
            }
        }
    }
}
