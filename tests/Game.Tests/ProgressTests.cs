/*
 * Drives the progress rules through ProgressManager against the profile "Ann" that the base class
 * makes current, then checks the results either in memory or, through Saved, in what was written
 * to storage. Each test completes levels with OnLevelCompleted(level, gold, seconds). It then
 * asserts on the saved episode, on the calls recorded by the platform bindings, or on objects in
 * the scene. The constructor clears the static flags and call lists that earlier tests in the run
 * may have left set.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

public class ProgressTests : SavedProfileTests
{
    public ProgressTests()
    {
        // These are static and outlive a single test, so they are set back here and the assertions
        // below see only this test's effects.
        RatingPromptLauncher.ShowPromptRatingOnNextWorldMap = false;
        ScenarioManager.IsSkipping = false;
        FlurryLibBinding.Events.Clear();
        TapjoyWrapper.Calls.Clear();
    }

    static SaveGameProfileEpisode Saved()
    {
        // The host is restarted before reading, so the returned episode holds only what was saved,
        // not the objects still in memory.
        UnityHost.Restart();
        return new SaveGameProfileEpisode("Ann", ConfigSwitcher.BuildConfig.FreemiumProductIdentifier);
    }

    [Fact]
    public void InitRegistersTheEpisodeAndMakesItCurrent()
    {
        ProgressManager.EpisodeConstants episode = ProgressManager.Episodes["game.episode.default"];
        // The default episode has 43 levels and 10 cinematics. Chapter 5 spans levels 41 to 43,
        // which are also the three bonus levels.
        Assert.Equal(43, episode.MaxLevel);
        Assert.Equal(10, episode.MaxCinematics);
        Assert.Equal(new[] { 41, 43 }, episode.GetChapterMinMax(5));
        Assert.Equal(new[] { 41, 42, 43 }, episode.BonusLevels);
        Assert.Same(episode, ProgressManager.CurrentProgress.episode);
        Assert.Same(profile.Episodes["game.episode.default"], profile.CurrentEpisode);

        // A second Init adds the same episode again, and the test expects only a warning, not a
        // failure.
        ProgressManager.Init();
        Assert.Contains(UnityHost.Logs, l => l.Key == "Warning" && l.Value == "Episode constants added twice.");
    }

    [Fact]
    public void AWinIsRecordedAndSavedAndGoldCountsOnlyTheFirstTime()
    {
        // The return value tells whether gold was newly earned: true the first time, false on the
        // repeat. The repeat's 80 s still replaces 95 s as the stored level time.
        Assert.True(ProgressManager.OnLevelCompleted(3, true, 95));
        Assert.False(ProgressManager.OnLevelCompleted(3, true, 80));

        SaveGameProfileEpisode saved = Saved();
        Assert.Equal(1, saved.LevelCompleted[3]);
        Assert.Equal(3, saved.HighestLevelCompleted);
        Assert.Equal(80, saved.levelTime[3]);
        Assert.Equal(1, saved.Gold[3]);
        Assert.True(saved.LastLevelGoldJustUnlocked);
        Assert.Contains("reportAchievement game.achievement.FirstGold 100", GameCenterBinding.Calls);
    }

    [Fact]
    public void AWorseTimeKeepsTheBestOneAndALowerLevelKeepsTheHighest()
    {
        ProgressManager.OnLevelCompleted(5, false, 120);
        ProgressManager.OnLevelCompleted(4, false, 60);
        // 150 s is slower than the 120 s already stored for level 5, so it is not kept. Completing
        // level 4 after level 5 leaves the highest at 5.
        ProgressManager.OnLevelCompleted(5, false, 150);

        SaveGameProfileEpisode saved = Saved();
        Assert.Equal(120, saved.levelTime[5]);
        Assert.Equal(5, saved.HighestLevelCompleted);
        Assert.Equal(0, saved.Gold[5]);
    }

    [Fact]
    public void FlurryGetsTheTenLevelGroupWithTimesIn30SecondSteps()
    {
        ProgressManager.OnLevelCompleted(11, false, 95);
        ProgressManager.OnLevelCompleted(12, false, 1000);

        // The second recorded event already carries both levels of the 11 to 20 group. Times are
        // whole 30 s steps: 95 s gives 3, while 1000 s, which would give 33, is expected to stop
        // at 30.
        Hashtable times = FlurryLibBinding.Events[1].Value;
        Assert.Equal("LEVEL_11_20", FlurryLibBinding.Events[1].Key);
        Assert.Equal(3, times["TIME_11"]);
        Assert.Equal(30, times["TIME_12"]);
        Assert.Equal(2, times.Count);
    }

    [Fact]
    public void LevelOneTellsTapjoyAndLevelSixOnFreemiumAsksForARating()
    {
        // Level 1 reports the Tapjoy action but leaves the rating flag off. Level 6 on the
        // freemium build sets it.
        ProgressManager.OnLevelCompleted(1, false, 30);
        Assert.Equal(new[] { "ActionComplete TAPJOY_ACTION_ID" }, TapjoyWrapper.Calls);
        Assert.False(RatingPromptLauncher.ShowPromptRatingOnNextWorldMap);

        ProgressManager.OnLevelCompleted(6, false, 30);
        Assert.True(RatingPromptLauncher.ShowPromptRatingOnNextWorldMap);
    }

    [Fact]
    public void AChapterEndShowsTheFacebookPostButLevel40DoesNot()
    {
        // Level 40 must not create the post object. Level 12 does create it and records 12 as the
        // posted level on the episode.
        ProgressManager.OnLevelCompleted(40, false, 30);
        Assert.Null(GameObject.Find("FacebookPost(Clone)"));

        ProgressManager.OnLevelCompleted(12, false, 30);
        Assert.NotNull(GameObject.Find("FacebookPost(Clone)"));
        Assert.Equal(12, profile.CurrentEpisode.FacebookPostLevel);
    }

    [Fact]
    public void GoldOnABonusLevelRaisesNoNotice()
    {
        // 41 is a bonus level, so gold is stored and reported as new, but the notice flag stays
        // false.
        Assert.True(ProgressManager.OnLevelCompleted(41, true, 30));
        Assert.Equal(1, profile.CurrentEpisode.Gold[41]);
        Assert.False(profile.CurrentEpisode.LastLevelGoldJustUnlocked);
    }

    [Fact]
    public void PlayableLevelIsTheNextOneButFreemiumStopsAfterNine()
    {
        ProgressManager.OnLevelCompleted(8, false, 30);
        // The playable level is one past the highest completed, but the freemium build caps it at
        // 9. With freemium off, 9 completed gives 10, and completing 43, the last level, gives 43
        // rather than 44.
        Assert.Equal(9, ProgressManager.HighestLevelPlayable);
        ProgressManager.OnLevelCompleted(9, false, 30);
        Assert.Equal(9, ProgressManager.HighestLevelPlayable);

        SaveGameGlobals.Instance.isFreemium = 0;
        Assert.Equal(10, ProgressManager.HighestLevelPlayable);
        ProgressManager.OnLevelCompleted(43, false, 30);
        Assert.Equal(43, ProgressManager.HighestLevelPlayable);
    }

    [Fact]
    public void ChapterAndBonusQueries()
    {
        // The current chapter comes from the level about to be loaded. Level 15 is in chapter 2,
        // and level 50, past every chapter, gives -1.
        LoadLevelHelper.ParamObject.mLevelToLoad = 15;
        Assert.Equal(2, ProgressManager.GetCurrentChapter());
        LoadLevelHelper.ParamObject.mLevelToLoad = 50;
        Assert.Equal(-1, ProgressManager.GetCurrentChapter());
        Assert.True(ProgressManager.IsBonusLevel(42));
        Assert.False(ProgressManager.IsBonusLevel(40));
    }

    [Fact]
    public void CinematicsPlayInOrderUpToTheMaximum()
    {
        ProgressManager.Progress progress = ProgressManager.CurrentProgress;
        progress.OnCinematicPlayed(3);
        // Playing cinematic 3 also counts 2 as played, while 11, past the maximum of 10, marks
        // nothing more.
        progress.OnCinematicPlayed(11);
        Assert.True(progress.IsCinematicPlayed(2));
        Assert.False(progress.IsCinematicPlayed(4));

        ProgressManager.OnLevelCompleted(4, false, 30);
        // After level 4 the playable cinematic is 2 in memory, while the saved highest played
        // stays at 3 from the call above.
        Assert.Equal(2, progress.HighestCinematicPlayable);
        Assert.Equal(3, Saved().HighestCinematicPlayed);

        // The extra-levels build's 48 levels read the table's last entry past its end.
        ProgressManager.EpisodeConstants main = ProgressManager.Episodes[ProgressManager.DefaultEpisodeProductIdentifier];
        ProgressManager.Episodes.Clear();
        // Rebuilds the same episode with 48 levels, the first five chapter ranges and the same
        // cinematics and bonus levels, then makes it current.
        ProgressManager.AddEpisode(new ProgressManager.EpisodeConstants(main.ProductIdentifier, 48, 10, Enumerable.Range(1, 5).Select(main.GetChapterMinMax).ToArray(), main.Cinematics, main.BonusLevels));
        ProgressManager.SetCurrentEpisodeToDefault();
        ProgressManager.OnLevelCompleted(46, false, 30);
        Assert.Equal(10, ProgressManager.CurrentProgress.HighestCinematicPlayable);
    }

    [Fact]
    public void AnUnknownEpisodeIsLoggedAndTheCurrentOneStays()
    {
        ProgressManager.Progress current = ProgressManager.CurrentProgress;
        ProgressManager.SetCurrentEpisode("game.episode.none");
        Assert.Contains(UnityHost.Logs, l => l.Value == "game.episode.none does not exist in progress manager.");
        Assert.Same(current, ProgressManager.CurrentProgress);
    }

    [Fact]
    public void PercentsCount2Point5PerLevelAndTheFlooredShareOfTheEpisode()
    {
        ProgressManager.OnLevelCompleted(10, false, 30);
        // 10 levels at 2.5 each give 25, and a null profile gives 0. The episode share is 10 of
        // 43, which is 23.25 %, floored to "23".
        Assert.Equal(25f, ProgressManager.GetProfileProgressPercent(profile));
        Assert.Equal(0f, ProgressManager.GetProfileProgressPercent(null));
        Assert.Equal("23", ProgressManager.GetEpisodePercent(profile, 0));
    }

    [Fact]
    public void UnlockAllMaxesEveryProfileAndKeepsRealTimes()
    {
        ProgressManager.OnLevelCompleted(2, false, 77);
        // Level 2 was played in 77 s. Unlocking keeps that time and fills unplayed levels such as
        // 3 with 5999.
        ProgressManager.UnlockAll();

        SaveGameProfileEpisode saved = Saved();
        // The globals are reloaded too, so the DLC flags are read back from storage.
        SaveGames.Init();
        Assert.Equal(new[] { 1, 1 }, SaveGameGlobals.Instance.DLCPurchased);
        Assert.Equal(43, saved.HighestLevelCompleted);
        Assert.Equal(10, saved.HighestCinematicPlayed);
        Assert.Equal(1, saved.LevelSeenOnWorldMap[30]);
        Assert.Equal(77, saved.levelTime[2]);
        Assert.Equal(5999, saved.levelTime[3]);
    }
}
