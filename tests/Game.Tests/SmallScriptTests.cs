/*
 * Runs small game scripts inside the test host: the app-store linker against a local HTTP server,
 * the survey button of a review build, and the level screenshot switch on the command line. Tests
 * change process-wide statics: the command line, the resources root, the read flag of the build
 * switches and the host map. Dispose puts these back and also removes the event handler and stops
 * the metrics server.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class SmallScriptTests : IDisposable
{
    // The player's command line, which a test sets as the player would be started.
    private static readonly FieldInfo CommandLine = typeof(Environment).GetField("s_commandLineArgs", BindingFlags.NonPublic | BindingFlags.Static);
    /// <summary>
    /// Clearing this flag makes ConfigSwitcher read the build switches again, which picks up a
    /// changed resources root.
    /// </summary>
    private static readonly FieldInfo SwitchesRead = typeof(ConfigSwitcher).GetField("mIsInit", BindingFlags.NonPublic | BindingFlags.Static);
    private readonly string[] commandLine = Environment.GetCommandLineArgs();
    private readonly string resourcesRoot = Resources.Root;
    private readonly MetricsServer server = new MetricsServer { Echo = false }.Start();

    public SmallScriptTests()
    {
        UnityHost.Reset();
        PlayerScenes.Register(server.Url);
    }

    public void Dispose()
    {
        CommandLine.SetValue(null, commandLine);
        Resources.Root = resourcesRoot;
        SwitchesRead.SetValue(null, false);
        UnityHost.HostMap.Remove("dev.studio.example");
        MetricsManagerScript.ClientConfigReceivedEvent -= Coupons.OnClientConfigReceived;
        server.Dispose();
    }

    /// <summary>Answers one request with the text, on a loopback port that the code's store host maps to.</summary>
    private static HttpListener ServeStoreLink(string text)
    {
        // Binding to port 0 lets the system pick a free port, which is then released and claimed
        // by the HTTP listener.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        // Answers a single request. The continuation runs only when a request actually arrived, so
        // disposing the listener without one never reads a missing result.
        listener.GetContextAsync().ContinueWith(request =>
        {
            byte[] body = Encoding.UTF8.GetBytes(text);
            request.Result.Response.OutputStream.Write(body, 0, body.Length);
            request.Result.Response.Close();
        }, TaskContinuationOptions.OnlyOnRanToCompletion);
        // Points the host name the linker asks for at this loopback port.
        UnityHost.HostMap["dev.studio.example"] = "127.0.0.1:" + port;
        return listener;
    }

    [Fact]
    public void StoreLinkOpensTheServedLinkIfAnyThenRemovesItself()
    {
        // One pass with a link and one with an empty answer. The first must open the URL and the
        // second opens nothing, and in both the component removes itself.
        foreach (string link in new[] { "market://details?id=game", string.Empty })
        {
            using (ServeStoreLink(link))
            {
                Application.LoadLevel("Menu");
                UnityHost.Recorded.Clear();
                GameObject.Find("AppStoreLinker").GetComponent<AppStoreLinker>().LinkToAppStore();
                Assert.True(UnityHost.RunUntil(() => GameObject.Find("AppStoreLinker").GetComponent<AppStoreLinker>() == null, 10));
                Assert.Equal(link.Length > 0 ? new[] { "OpenURL " + link } : new string[0], UnityHost.Recorded);
            }
        }
        Assert.Equal(new[] { "LINK TO APPSTORE FOUND", "COULD NOT FIND LINK TO APPSTORE" },
            UnityHost.Logs.Select(l => l.Value).Where(l => l.Contains("APPSTORE")));
    }

    [Fact]
    public void SurveyIsOnlyInAReviewBuildWhereItsClickQuitsAndOpensTheSurvey()
    {
        Application.LoadLevel("Menu");
        UnityHost.RunFrame();
        Assert.Null(GameObject.Find("Survey"));

        string root = Path.Combine(Path.GetTempPath(), "res-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(root, "Platform/Android/BuildConfig"));
        // A temporary resources root whose build config turns on the review build, so the menu
        // shows the survey.
        File.WriteAllText(Path.Combine(root, "Platform/Android/BuildConfig/BuildConfig.txt"), "ISPELLARAREVIEWBUILD = true\n");
        Resources.Root = root;
        SwitchesRead.SetValue(null, false);
        Application.LoadLevel("Menu");
        // RayCasterManager is initialised so that the queued click reaches the button.
        RayCasterManager.Init();
        UnityHost.RunFrame();
        Assert.NotNull(GameObject.Find("Survey"));
        Assert.Empty(UnityHost.Recorded);

        // Where the start prints the button.
        Input.QueueClick(80, 720);
        UnityHost.RunFrame();
        Assert.True(UnityHost.HasQuit);
        Assert.Equal(new[] { "Quit", "OpenURL http://survey.publisher.example/s3/" }, UnityHost.Recorded);
    }

    [Fact]
    public void LevelScreenshotAtFrameFortyOnlyWhenStartedWithTheArgument()
    {
        LoadLevelHelper.ParamObject.mLevelToLoad = 7;
        // Without the screenshot argument, nothing is captured even after 50 frames.
        CommandLine.SetValue(null, new[] { "game" });
        Application.LoadLevelAdditive(PlayerScenes.Level);
        UnityHost.RunFrames(50);
        Assert.Empty(UnityHost.Recorded);

        CommandLine.SetValue(null, new[] { "game", "screenshot" });
        Application.LoadLevelAdditive(PlayerScenes.Level);
        // With the argument, nothing is taken in the first 40 frames. The next frame captures
        // Level-7 into a Screenshot folder under the current directory, and the first scene is
        // loaded afterwards.
        UnityHost.RunFrames(40);
        Assert.Empty(UnityHost.Recorded);
        UnityHost.RunFrame();
        Assert.Contains("Screenshot taken : Level-7", UnityHost.Logs.Select(l => l.Value));
        Assert.Equal(new[] { "CaptureScreenshot " + Environment.CurrentDirectory + "/Screenshot/Level-7.png" }, UnityHost.Recorded);
        Assert.Equal(PlayerScenes.First, Application.loadedLevelName);
    }
}
