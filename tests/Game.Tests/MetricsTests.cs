using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MetricsTests : IDisposable
{
    private const string ExternalGuid = "/sdcard/.FenteRa/GUID.txt";
    private const long Listed = (long)Metrics.Event.ApplicationStart;
    private readonly MetricsServer server = new MetricsServer { Echo = false }.Start();
    private readonly List<bool> configEvents = new List<bool>();

    public MetricsTests()
    {
        UnityHost.Reset();
        DeleteExternalGuid();
        server.ClientConfig["metrics"] = new List<object> { Listed };
        UnityHost.HostMap["metrics.example"] = "127.0.0.1:" + server.Port;
        MetricsManagerScript.ClientConfigReceivedEvent += configEvents.Add;
    }

    public void Dispose()
    {
        MetricsManagerScript.ClientConfigReceivedEvent -= configEvents.Add;
        UnityHost.HostMap.Remove("metrics.example");
        server.Dispose();
        DeleteExternalGuid();
    }

    private static void DeleteExternalGuid()
    {
        if (Directory.Exists("/sdcard/.FenteRa"))
        {
            Directory.Delete("/sdcard/.FenteRa", true);
        }
        if (Directory.Exists("/sdcard") && !Directory.EnumerateFileSystemEntries("/sdcard").Any())
        {
            Directory.Delete("/sdcard");
        }
    }

    private MetricsManagerScript StartMetrics(int limit = 1, int errorLimit = 1)
    {
        MetricsManagerScript metrics = new GameObject("MetricsManager").AddComponent<MetricsManagerScript>();
        metrics.netQueryLimiterInFrames = limit;
        metrics.netQueryErrorLimiterInFrames = errorLimit;
        UnityHost.RunFrames(5);
        return metrics;
    }

    private int FrameWhenReceived(string action, int count)
    {
        Assert.True(UnityHost.RunUntil(() => server.ReceivedOf(action).Count >= count, 100));
        return Time.frameCount;
    }

    [Fact]
    public void StartUpExchangesKeysThenFetchesAndSavesConfigThenSendsDevice()
    {
        StartMetrics();
        FrameWhenReceived("device", 1);

        Assert.Equal(new[] { "exchangeKeys", "clientConfig", "device" }, server.Received.Select(r => r.Action));
        MetricsRequest config = server.ReceivedOf("clientConfig")[0];
        Assert.True(config.Sealed && server.ReceivedOf("device")[0].Sealed);
        Assert.Equal("10003", config["group"]);
        Assert.Equal(PlayerPrefs.GetString("GUID"), config["device"]);
        Assert.Equal(new[] { false }, configEvents);
        Assert.Contains("\"metrics\":[" + Listed + "]", PlayerPrefs.GetString("ClientConfig"));
        Assert.Empty(UnityHost.Recorded);
    }

    [Fact]
    public void ServerDownUsesTheSavedConfigAndSendsNoDevice()
    {
        PlayerPrefs.SetString("ClientConfig", "{\"metrics\":[" + Listed + "]}");
        server.Unavailable = true;
        StartMetrics();
        MetricsManagerScript.Trigger(Metrics.Event.ApplicationStart);
        server.Unavailable = false;
        FrameWhenReceived("event", 1);

        Assert.Equal(new[] { true }, configEvents);
        Assert.False(server.ReceivedOf("event")[0].Sealed);
        Assert.Empty(server.ReceivedOf("device"));
    }

    [Fact]
    public void NoSavedConfigAndNoServerKeepsWaitingAndSendsNothing()
    {
        server.Unavailable = true;
        StartMetrics();
        MetricsManagerScript.SendUserInfos(1, new DateTime(2000, 1, 2), 'f');
        server.Unavailable = false;
        UnityHost.RunFrames(20);

        Assert.Empty(configEvents);
        Assert.Equal(new[] { "exchangeKeys", "clientConfig" }, server.Received.Select(r => r.Action));
    }

    [Fact]
    public void OnlyEventsInTheServerListAreSent()
    {
        StartMetrics();
        MetricsManagerScript.Version = 7;
        MetricsManagerScript.Trigger(Metrics.Event.CatClicked);
        MetricsManagerScript.Trigger(Metrics.Event.ApplicationStart, 3);
        FrameWhenReceived("event", 1);
        UnityHost.RunFrames(5);

        MetricsRequest sent = Assert.Single(server.ReceivedOf("event"));
        Assert.Equal(Listed.ToString(), sent["event"]);
        Assert.Equal(new[] { "", "3", "7" }, new[] { sent["value"], sent["selector"], sent["version"] });
        Assert.Equal(PlayerPrefs.GetString("GUID"), sent["device"]);
    }

    [Fact]
    public void QueueSpacesRequestsAndWaitsLongerAfterAnError()
    {
        StartMetrics(3, 10);
        FrameWhenReceived("device", 1);
        server.Unavailable = true;
        MetricsManagerScript.Trigger(Metrics.Event.ApplicationStart);
        MetricsManagerScript.Trigger(Metrics.Event.ApplicationStart, 1);
        int failed = FrameWhenReceived("event", 1);
        server.Unavailable = false;
        int retried = FrameWhenReceived("event", 2);
        int next = FrameWhenReceived("event", 3);

        Assert.True(retried - failed >= 10);
        Assert.Equal(3, next - retried);
        Assert.Equal(new[] { "0", "0", "1" }, server.ReceivedOf("event").Select(r => r["selector"]));
    }

    [Fact]
    public void RedeemCouponGrantsOnlyCodesTheServerKnows()
    {
        server.Coupons["SPRING"] = 2;
        StartMetrics();
        List<string> results = new List<string>();
        MetricsManagerScript.RedeemCoupon("SPRING", (code, flag) => results.Add(code + "=" + flag), results.Add);
        MetricsManagerScript.RedeemCoupon("GUESS", (code, flag) => results.Add(code + "=" + flag), results.Add);
        UnityHost.RunFrames(3);

        Assert.Equal(new[] { "SPRING=2", "Invalid coupon config info" }, results);
        Assert.Equal(2, MetricsManagerScript.GetCoupons()["SPRING"]);
    }

    [Fact]
    public void ConfigValuesBannersAndCustomTablesComeFromTheServer()
    {
        server.ClientConfig["title"] = "Spring";
        server.ClientConfig["banners"] = new List<object> { new Dictionary<string, object> {
            { "checksum", "c" }, { "width", 320 }, { "height", 50 }, { "imageUrl", "i" }, { "targetUrl", "t" }, { "bannerId", 9 } } };
        server.Tables["levels"] = new List<Dictionary<string, object>> {
            new Dictionary<string, object> { { "episode", 1 }, { "name", "A" } },
            new Dictionary<string, object> { { "episode", 2 }, { "name", "B" } } };
        StartMetrics();
        List<object> rows = null;
        MetricsManagerScript.GetCustomTable("levels", new[] { "name" }, new[] { "episode=2" }, r => rows = r, null);
        UnityHost.RunFrames(2);

        Assert.Equal("Spring", MetricsManagerScript.GetConfig<string>("title"));
        Assert.Equal(5L, MetricsManagerScript.GetConfig<long>("fb", 5L));
        Assert.Equal(9L, MetricsManagerScript.GetBanners()[0].bannerId);
        Assert.Equal("{\"name\":\"B\"}", MiniJSON.Json.Serialize(Assert.Single(rows)));
    }

    [Fact]
    public void QueuedCallsWaitWhileDisabled()
    {
        StartMetrics();
        MetricsManagerScript.Disable();
        MetricsManagerScript.RegisterNewsletter("a@b.example");
        MetricsManagerScript.SendUserInfos(42, new DateTime(2000, 1, 2), 'f');
        UnityHost.RunFrames(10);
        Assert.Empty(server.ReceivedOf("newsletter"));

        MetricsManagerScript.Enable();
        FrameWhenReceived("userData", 1);
        Assert.Equal("a@b.example", server.ReceivedOf("newsletter")[0]["email"]);
        MetricsRequest user = server.ReceivedOf("userData")[0];
        Assert.Equal(new[] { "42", "2000-01-02 00:00:00Z", "f" }, new[] { user["facebookID"], user["birthday"], user["gender"] });
    }

    [Fact]
    public void FacebookPromptOpensWhenTheConfigAsksForIt()
    {
        server.ClientConfig["fb"] = 1L;
        MetricsManagerScript metrics = new GameObject("MetricsManager").AddComponent<MetricsManagerScript>();
        metrics.autoPromptFacebook = true;
        metrics.FacebookAppID = "77";
        FrameWhenReceived("device", 1);

        Assert.StartsWith("OpenURL https://www.facebook.com/dialog/oauth?client_id=77&", Assert.Single(UnityHost.Recorded));
    }

    [Fact]
    public void DeviceIdComesFromTheFirstStoredCopyAndIsWrittenBackToAll()
    {
        string appFile = Application.persistentDataPath + "/GUID.txt";
        Assert.Equal(SystemInfo.deviceUniqueIdentifier, new MetricsGUID().ToString());
        PlayerPrefs.DeleteKey("GUID");
        File.WriteAllText(appFile, " \n");
        File.WriteAllText(ExternalGuid, "ext-id\n");
        Assert.Equal("ext-id", new MetricsGUID().ToString());
        PlayerPrefs.DeleteKey("GUID");
        File.WriteAllText(appFile, "app-id");
        Assert.Equal("app-id", new MetricsGUID().ToString());
        PlayerPrefs.SetString("GUID", "pref-id");
        new MetricsGUID();

        Assert.Equal(new[] { "pref-id", "pref-id" }, new[] { File.ReadAllText(appFile), File.ReadAllText(ExternalGuid) });
    }
}
