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
    public void BuildConfigIsReadFromTheAsset()
    {
        Assert.True(ConfigSwitcher.BuildConfig.isFreemium);
        Assert.False(ConfigSwitcher.BuildConfig.fakeAppPurchase);
        Assert.Equal("Default", ConfigSwitcher.BuildConfig.GetEpisodeName(ConfigSwitcher.BuildConfig.FreemiumProductIdentifier));
    }
}
