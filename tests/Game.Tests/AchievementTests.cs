/*
 * Checks the achievement manager against the profile set up by the base class. Each test drives
 * the manager's event methods, then reads the strings recorded in GameCenterBinding.Calls, the
 * host's logs or the profile fields. The manager's counters reach the profile only through
 * SaveAchievementsToProfile, so tests that check those fields call it last.
 */
using UnityEngine;
using Xunit;
using ID = AchievementManager.AchievementID;

public class AchievementTests : SavedProfileTests
{
    /// <summary>
    /// Matches one recorded call exactly, so the percent must be written exactly as the manager
    /// formats it, such as "100" or "2.5", after one space.
    /// </summary>
    static bool Reported(string idAndPercent)
    {
        return GameCenterBinding.Calls.Contains("reportAchievement game.achievement." + idAndPercent);
    }

    [Fact]
    public void CountsAddStopAtTheTargetAndOnlySupportedOnesAreReported()
    {
        profile.BuildingsBuilt = 240;
        AchievementManager manager = AchievementManager.Instance();
        // 240 stored plus 25 added passes the target, so the count stops there and the report is
        // 100 percent.
        manager.UpdateCountAchievement(ID.BuildingsBuilt, 25);
        manager.EventOnRockDestroyed();
        manager.EventOnLevelCompleted(600f);

        Assert.True(Reported("BuildingsBuilt 100"));
        Assert.DoesNotContain(GameCenterBinding.Calls, c => c.Contains("RocksCleared"));
        Assert.Contains("getAchievementPercent game.achievement.PlayTimeRank1", GameCenterBinding.Calls);
        // 600 seconds of play gives 3.33 percent; StartsWith allows more digits after 3.33.
        Assert.Contains(GameCenterBinding.Calls, c => c.StartsWith("reportAchievement game.achievement.PlayTimeRank1 3.33"));

        manager.UpdateCountAchievement(ID.FirstGold, 1);
        Assert.Contains(UnityHost.Logs, l => l.Key == "Error" && l.Value.StartsWith("FirstGold is not a count achievement"));
    }

    [Fact]
    public void SavingWritesTheCountersBackIntoTheProfile()
    {
        AchievementManager manager = AchievementManager.Instance();
        manager.EventOnRockDestroyed();
        manager.EventOnThiefBeaten();
        manager.SaveAchievementsToProfile();

        // A fresh profile read after Restart shows that the counters reached storage, not only
        // memory.
        UnityHost.Restart();
        SaveGameProfile saved = new SaveGameProfile("Ann");
        Assert.Equal(1, saved.RocksCleared);
        Assert.Equal(1, saved.ThievesCatched);
    }

    [Fact]
    public void ChapterAndGoldAchievementsFollowTheProfile()
    {
        for (int level = 1; level <= 6; level++)
        {
            profile.CurrentEpisode.LevelCompleted[level] = 1;
        }
        profile.CurrentEpisode.LevelCompleted[8] = 1;
        profile.CurrentEpisode.Gold[1] = 1;
        AchievementManager manager = AchievementManager.Instance();
        // Levels 1 to 6 and 8 are complete and one level has gold: Chapter1Complete reports 50,
        // Chapter2Complete 0, FirstGold 100 and AllGold 2.5.
        manager.EventOnLevelCompleted();
        manager.EventOnScarabObtained();

        Assert.True(Reported("Chapter1Complete 50"));
        Assert.True(Reported("Chapter2Complete 0"));
        Assert.True(Reported("FirstGold 100"));
        Assert.True(Reported("AllGold 2.5"));
    }

    [Fact]
    public void NoGoldMeansNoFirstGoldReport()
    {
        AchievementManager.Instance().EventOnScarabObtained();

        Assert.DoesNotContain(GameCenterBinding.Calls, c => c.Contains("FirstGold"));
        Assert.True(Reported("AllGold 0"));
    }

    [Fact]
    public void AnimalsAndEmbellishmentsSetTheirFlags()
    {
        AchievementManager manager = AchievementManager.Instance();
        manager.EventOnAnimalClicked("dodo");
        // Only "dodo" sets a flag, the fourth; "cat" leaves the flags as they are.
        manager.EventOnAnimalClicked("cat");
        manager.OnEmbelishBuilt(BuildingTypeID.Crystal);
        // EmbelishMax counts like any embellishment: it sets the fifth flag and raises
        // EmbellishBuilt to 2.
        manager.OnEmbelishBuilt(BuildingTypeID.EmbelishMax);

        Assert.Equal(new[] { 0, 0, 0, 1 }, profile.ClickedAllAnimals);
        Assert.Equal(new[] { 0, 1, 0, 0, 1, 0 }, profile.BuildEveryEmbelish);
        Assert.True(Reported("AnimalsClicked 8"));
        manager.SaveAchievementsToProfile();
        Assert.Equal(2, profile.EmbellishBuilt);
    }

    [Fact]
    public void AMarketDealCountsAsSmallOrBig()
    {
        AchievementManager manager = AchievementManager.Instance();
        // The argument pairs decide the class: (100, 2) counts as big, (10, 0) as small and (50,
        // 1) as neither, while all three add to TotalDeals.
        manager.OnEventStartedMarketDeal(100, 2);
        manager.EventOnMarketTradeDone(null);
        manager.OnEventStartedMarketDeal(10, 0);
        manager.EventOnMarketTradeDone(null);
        manager.OnEventStartedMarketDeal(50, 1);
        manager.EventOnMarketTradeDone(null);
        manager.SaveAchievementsToProfile();

        Assert.Equal(1, profile.MarketBigDeal);
        Assert.Equal(1, profile.MarketSmallDeal);
        Assert.Equal(3, profile.TotalDeals);
    }

    [Fact]
    public void TheManagerASceneMakesIsTheOneInstanceGivesAndItStartsOnce()
    {
        // The scene-made component must be the one Instance returns, and a rock counted before its
        // first frames still counts once after they run.
        GameObject made = new GameObject("AchievementManager", typeof(AchievementManager));
        AchievementManager manager = AchievementManager.Instance();
        manager.EventOnRockDestroyed();
        UnityHost.RunFrames(2);

        Assert.Same(made.GetComponent<AchievementManager>(), manager);
        Assert.Same(manager, AchievementManager.Instance());
        Assert.Single(Object.FindObjectsOfType(typeof(AchievementManager)));
        manager.SaveAchievementsToProfile();
        Assert.Equal(1, profile.RocksCleared);
    }
}
