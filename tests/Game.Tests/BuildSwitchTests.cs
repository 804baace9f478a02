using System.Collections;
using System.IO;
using UnityEngine;
using Xunit;

public class BuildSwitchTests
{
    public BuildSwitchTests()
    {
        UnityHost.Reset();
        ConfigSwitcher.BuildConfig.Reset();
    }

    [Fact]
    public void BuildConfigIsReadFromTheAssetOnFirstUse()
    {
        Assert.True(ConfigSwitcher.BuildConfig.isFreemium);
        Assert.False(ConfigSwitcher.BuildConfig.fakeAppPurchase);
        Assert.False(ConfigSwitcher.BuildConfig.isiPad);
        Assert.Equal("game.episode.default", ConfigSwitcher.BuildConfig.FreemiumProductIdentifier);
        Assert.Equal("game.episode.fullgame", ConfigSwitcher.BuildConfig.FirstPurchasableContent);
        Assert.Equal("game.achievement.", ConfigSwitcher.BuildConfig.AchievementPrefix);
        Assert.Equal("Default", ConfigSwitcher.BuildConfig.GetEpisodeName("game.episode.default"));
        Assert.Equal("ERROR", ConfigSwitcher.BuildConfig.GetEpisodeName("unknown"));
        Assert.Contains(UnityHost.Logs, l => l.Key == "Error" && l.Value == "NO EPISODE WITH THIS ID HAS BEEN FOUND");

        ConfigSwitcher.BuildConfig.Reset();
        Assert.Equal("Default", ConfigSwitcher.BuildConfig.GetEpisodeName("game.episode.default"));
    }

    [Fact]
    public void CustomSwitchesAndLocale()
    {
        Assert.False(ConfigSwitcher.IsCheatEnabled);
        Assert.False(ConfigSwitcher.IsScenarioDisabled);
        Assert.Equal("1.0", ConfigSwitcher.VersionTag);
        Assert.True(ConfigSwitcher.Locale.IsLanguageSupported(ConfigSwitcher.Locale.Language.French));
        Assert.False(ConfigSwitcher.Locale.IsLanguageSupported(ConfigSwitcher.Locale.Language.French | ConfigSwitcher.Locale.Language.German));
    }

    [Fact]
    public void MissingBuildConfigLogsAndGivesTheDefaults()
    {
        string root = Resources.Root;
        Resources.Root = Path.GetTempPath();
        try
        {
            Assert.False(ConfigSwitcher.BuildConfig.fakeAppPurchase);
            // Values an earlier test loaded stay (see BuildConfig.Reset), so the prefix is not checked.
            Assert.Contains(UnityHost.Logs, l => l.Key == "Error" && l.Value == "Unable to find the Build Config");
        }
        finally
        {
            Resources.Root = root;
        }
    }

    [Fact]
    public void AssetLoaderTriesThePlatformFoldersInOrder()
    {
        string root = Path.Combine(Path.GetTempPath(), "res-" + System.Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(root, "Platform/Common/Configs"));
        Directory.CreateDirectory(Path.Combine(root, "Platform/iOS/Configs"));
        File.WriteAllText(Path.Combine(root, "Platform/Common/Configs/Both.txt"), "common");
        File.WriteAllText(Path.Combine(root, "Platform/iOS/Configs/Both.txt"), "ios");
        File.WriteAllText(Path.Combine(root, "Platform/Common/Configs/CommonOnly.txt"), "common");
        string saved = Resources.Root;
        Resources.Root = root;
        try
        {
            Assert.Equal("ios", AssetLoader.Load<TextAsset>("Configs/Both").text);
            Assert.Equal("common", AssetLoader.Load<TextAsset>("Configs/CommonOnly").text);
            Assert.Null(AssetLoader.Load<TextAsset>("Configs/Nowhere"));
        }
        finally
        {
            Resources.Root = saved;
        }
    }

    [Fact]
    public void JsonHelpersRoundTripNestedValues()
    {
        Hashtable table = new Hashtable { { "name", "cave" }, { "level", 3 }, { "items", new ArrayList { "a", 1.5 } } };
        Hashtable back = table.toJson().hashtableFromJson();
        Assert.Equal("cave", back["name"]);
        Assert.Equal(3.0, back["level"]);
        Assert.Equal(new ArrayList { "a", 1.5 }, back["items"]);

        ArrayList list = "[1, {\"k\": [true, null]}]".arrayListFromJson();
        Assert.Equal(1.0, list[0]);
        Assert.Equal(new ArrayList { true, null }, ((Hashtable)list[1])["k"]);
        Assert.Null("{\"k\": 1}".arrayListFromJson());
    }

    [Fact]
    public void ExecutionOrderGivesTheFirstQueueItemOfAType()
    {
        GameObject go = new GameObject("Order");
        ExecutionOrder order = go.AddComponent<ExecutionOrder>();
        WorldMapParamObject first = go.AddComponent<WorldMapParamObject>();
        WorldMapParamObject second = go.AddComponent<WorldMapParamObject>();
        order.queue = new MonoBehaviour[] { null, order, first, second };
        Assert.Same(first, order.GetQueueItem<WorldMapParamObject>());
        Assert.Null(order.GetQueueItem<DontDestroyOnLoadBehavior>());
    }

    [Fact]
    public void GuiMatrixFitsTheLayoutToTheScreen()
    {
        UnityHost.SetScreen(1024, 768, 132);
        Assert.Equal(new Vector3(10, 20, 0), FullScreenHandler.GuiMatrix.MultiplyPoint3x4(new Vector3(10, 20, 0)));
        UnityHost.SetScreen(1920, 1080, 132);
        Assert.Equal(new Vector3(240 + 1.40625f * 100, 1.40625f * 100, 0), FullScreenHandler.GuiMatrix.MultiplyPoint3x4(new Vector3(100, 100, 0)));
        UnityHost.SetScreen(768, 1024, 132);
        Assert.Equal(new Vector3(0.75f * 100, (1024 - 576) / 2f + 75, 0), FullScreenHandler.GuiMatrix.MultiplyPoint3x4(new Vector3(100, 100, 0)));
    }

    [Fact]
    public void WorldMapParamObjectIsOneAndSurvivesASceneLoad()
    {
        WorldMapParamObject carrier = WorldMapParamObject.GetOrCreate();
        carrier.productIdentifier = "game.episode.default";
        Assert.Same(carrier, WorldMapParamObject.GetOrCreate());
        Application.LoadLevel("WorldMap");
        Assert.Equal("game.episode.default", WorldMapParamObject.GetOrCreate().productIdentifier);
        Assert.False(CommandLineArguments.isNoNetwork());
    }
}
