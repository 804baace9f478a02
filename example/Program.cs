// The start: plays the Unity player's part. It sets the screen and the data folders, registers a builder
// for each scene that the game loads, loads the first scene, runs frames and reads input lines:
//   click X Y | key NAME | text STRING | wait SECONDS | quit
// After each line it prints what the screen would show, with screen positions in pixels from the bottom
// left (as click takes them). It plays the native dialogs too: an open alert is answered by a click on its
// printed button, an open text prompt by a text line (or a click on its cancel button).
// It quits as the player does at `quit`, at the end of input or when the game calls Application.Quit.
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
                    Click(float.Parse(words[1]), float.Parse(words[2]));
                    UnityHost.RunFrames(FramesPerLine);
                    break;
                case "key":
                    Input.QueueKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                    UnityHost.RunFrames(FramesPerLine);
                    break;
                case "text":
                    // "text" alone types the empty text.
                    string typed = words.Length > 1 ? line.Trim().Substring(5) : string.Empty;
                    if (EtceteraWrapper.Prompt != null)
                    {
                        EtceteraWrapper.AnswerPrompt(typed);
                    }
                    else
                    {
                        Input.QueueText(typed);
                    }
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

    /// <summary>Where the native dialogs' buttons are: the one of an alert or the cancel button of a prompt.</summary>
    private static readonly Rect DialogButton = new Rect(412, 275, 200, 50);

    /// <summary>A click goes to an open native dialog, which takes every click; else to the game.</summary>
    private static void Click(float x, float y)
    {
        bool onButton = DialogButton.Contains(new Vector2(x, y));
        if (EtceteraWrapper.Review != null)
        {
            // The review request's buttons lie one under another, from the dialog button down.
            int answer = (int)Math.Floor((DialogButton.yMax - y) / DialogButton.height);
            if (x >= DialogButton.xMin && x < DialogButton.xMax && answer >= 0 && answer < EtceteraWrapper.ReviewAnswers.Length)
            {
                EtceteraWrapper.AnswerReview(EtceteraWrapper.ReviewAnswers[answer]);
            }
        }
        else if (EtceteraWrapper.Alert != null)
        {
            if (onButton)
            {
                EtceteraWrapper.AnswerAlert();
            }
        }
        else if (EtceteraWrapper.Prompt != null)
        {
            if (onButton)
            {
                EtceteraWrapper.CancelPrompt();
            }
        }
        else
        {
            Input.QueueClick(x, y);
        }
    }

    /// <summary>
    /// What the screen shows: the visible texts, buttons (with where to click them) and sprites of the
    /// active objects, the GUI labels, and the native views.
    /// </summary>
    private static void PrintScreen()
    {
        Console.WriteLine("--- screen (scene " + Application.loadedLevelName + ", frame " + Time.frameCount + ") ---");
        Camera camera = Camera.allCameras.FirstOrDefault();
        GameObject[] objects = UnityHost.Objects().Where(o => o.activeInHierarchy).ToArray();
        foreach (GameObject go in objects)
        {
            BoxCollider box = go.GetComponent<BoxCollider>();
            TextMesh text = go.GetComponent<TextMesh>();
            Renderer renderer = go.GetComponent<Renderer>();
            if (box != null && box.enabled)
            {
                string label = string.Join(" / ", go.GetComponentsInChildren<TextMesh>().Where(t => Visible(t) && InButton(t.gameObject) == go).Select(t => t.text.Replace("\n", " / ")));
                Button button = go.GetComponent<Button>();
                if (label.Length == 0)
                {
                    label = button != null && button.NormalButtonSprite != null ? button.NormalButtonSprite.Name : go.name;
                }
                Console.WriteLine("button " + label + Where(camera, go.transform.TransformPoint(box.center)));
            }
            else if (text != null)
            {
                if (Visible(text) && InButton(go) == null)
                {
                    Console.WriteLine("text   " + go.transform.root.name + ": " + text.text.Replace("\n", " / ") + Where(camera, renderer.bounds.center));
                }
            }
            else if (renderer != null && renderer.enabled && InButton(go) == null)
            {
                Console.WriteLine("sprite " + go.name + Where(camera, renderer.bounds.center));
            }
        }
        foreach (var label in GUI.Labels)
        {
            Console.WriteLine("label  " + label.Value + " at (" + Mathf.RoundToInt(label.Key.center.x) + ", " + Mathf.RoundToInt(Screen.height - label.Key.center.y) + ")");
        }
        string where = " at (" + DialogButton.center.x + ", " + DialogButton.center.y + ")";
        if (EtceteraWrapper.ActivityView != null)
        {
            Console.WriteLine("activity view: " + EtceteraWrapper.ActivityView);
        }
        if (EtceteraWrapper.Alert != null)
        {
            Console.WriteLine("alert  " + EtceteraWrapper.Alert[0] + ": " + EtceteraWrapper.Alert[1].Replace("\n", " / "));
            Console.WriteLine("button " + EtceteraWrapper.Alert[2] + where + " (alert)");
        }
        if (EtceteraWrapper.Review != null)
        {
            Console.WriteLine("review " + EtceteraWrapper.Review[0] + ": " + EtceteraWrapper.Review[1]);
            for (int i = 0; i < EtceteraWrapper.ReviewAnswers.Length; i++)
            {
                Console.WriteLine("button " + EtceteraWrapper.ReviewAnswers[i] + " at (" + DialogButton.center.x + ", " + (DialogButton.center.y - i * DialogButton.height) + ") (review)");
            }
        }
        if (EtceteraWrapper.Prompt != null)
        {
            Console.WriteLine("prompt " + EtceteraWrapper.Prompt[0] + " (answer with a text line: " + EtceteraWrapper.Prompt[1] + ")");
            Console.WriteLine("button " + EtceteraWrapper.Prompt[2] + where + " (prompt)");
        }
        if (TouchScreenKeyboard.visible)
        {
            Console.WriteLine("keyboard open (type with a text line)");
        }
    }

    private static bool Visible(TextMesh text)
    {
        Renderer renderer = text.GetComponent<Renderer>();
        return text.text.Length > 0 && renderer != null && renderer.enabled && (renderer.sharedMaterial == null || renderer.sharedMaterial.color.a > 0f);
    }

    /// <summary>The object, or its nearest parent, that has an enabled collider, or null.</summary>
    private static GameObject InButton(GameObject go)
    {
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            BoxCollider box = t.GetComponent<BoxCollider>();
            if (box != null && box.enabled)
            {
                return t.gameObject;
            }
        }
        return null;
    }

    private static string Where(Camera camera, Vector3 world)
    {
        if (camera == null)
        {
            return string.Empty;
        }
        Vector3 screen = camera.WorldToScreenPoint(world);
        return " at (" + Mathf.RoundToInt(screen.x) + ", " + Mathf.RoundToInt(screen.y) + ")";
    }
}
