/*
 * Keeps one set of fixed level and cinematic limits per episode, and turns finished levels, gold
 * wins and watched cinematics into saved progress for the current profile. Init builds the default
 * episode's EpisodeConstants, registers it in Episodes and makes a Progress for it. Each Progress
 * property and method reads or writes SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode,
 * which the Progress constructor points at its own episode. The static members forward to
 * CurrentProgress, so Init or SetCurrentEpisode must run first, since CurrentProgress is null
 * until then.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public static class ProgressManager
{
	public static string DefaultEpisodeProductIdentifier { get { return ConfigSwitcher.BuildConfig.FreemiumProductIdentifier; } }
	
	/// <summary>
	/// Keyed by ProductIdentifier; AddEpisode keeps the first entry for a key.
	/// </summary>
	public static Dictionary<string, EpisodeConstants> Episodes =
		new Dictionary<string, EpisodeConstants>();
	

	public class EpisodeConstants
	{
		public readonly int[] BonusLevels;
		public readonly int MaxLevel;
		public readonly int MaxCinematics;
		public readonly string ProductIdentifier;
		/// <summary>
		/// Each entry is {firstLevel, lastLevel} for one chapter, and chapter numbers start at 1.
		/// </summary>
		readonly int[][] ChaptersMinMax;
		public readonly int[] Cinematics;
		
		public EpisodeConstants(string episodeProductIdentifier, int maxLevel,
			int maxCinematics, int[][] chaptersMinMax, int[] cinematics, int[] bonusLevels)
		{
			this.MaxLevel = maxLevel;
			this.MaxCinematics = maxCinematics;
			this.ProductIdentifier = episodeProductIdentifier;
			this.ChaptersMinMax = chaptersMinMax;
			this.Cinematics = cinematics;
			this.BonusLevels = bonusLevels;
		}
		
		/// <summary>
		/// Returns the first chapter whose inclusive range holds the level, so a level shared by
		/// two ranges goes to the earlier chapter; a level in no range gives {0,0}.
		/// </summary>
		public int[] GetChapterMinMaxOfLevel(int level)
		{
			for (int i = 0; i < ChaptersMinMax.Length; i++)
			{
				int min = ChaptersMinMax[i][0];
				int max = ChaptersMinMax[i][1];
				if (level >= min && level <= max)
				{
					return ChaptersMinMax[i];
				}
			}
			return new int[]{0,0};
		}
		
		public int[] GetChapterMinMax(int chapter)
		{
			// Chapter is 1-based, so chapter 1 reads index 0.
			return ChaptersMinMax[chapter - 1];
		}
		
		
		/// <summary>
		/// Same first-match scan as GetChapterOfLevel; with the Init table, level 32 gives chapter
		/// 3 and level 50 gives -1.
		/// </summary>
		public int GetChapterOfLevel(int level)
		{
			for (int i = 0; i < ChaptersMinMax.Length; i++)
			{
				int min = ChaptersMinMax[i][0];
				int max = ChaptersMinMax[i][1];
				if (level >= min && level <= max)
				{
					return i + 1;
				}
			}
			return -1;
		}
	}
	
	public class Progress
	{
		/// <summary>
		/// Switching the profile's current episode here is what makes every property below read
		/// this episode's save data.
		/// </summary>
		public Progress(EpisodeConstants episode)
		{
			this.episode = episode;
			
			if (SaveGameGlobals.Instance.CurrentProfile != null)
			{
				SaveGameGlobals.Instance.CurrentProfile.SetCurrentEpisode(episode.ProductIdentifier);
			}
		}
		
		public readonly ProgressManager.EpisodeConstants episode;
		
		public int CurrentChapter
		{	get {
				return episode.GetChapterOfLevel(LevelLoader.Instance.GetCurrentLevel());
		}	}
		
		public int HighestLevelCompleted
		{	get {
				// Clamped so saved values above this episode's MaxLevel never show through.
				return Mathf.Min(SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.HighestLevelCompleted, episode.MaxLevel);
		}	}
		public bool WoldmapTravelCompleted
		{	get {
				return SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.WoldmapTravelCompleted;
		}	}
		public int LastLevelPlayed
		{	get {
				return Mathf.Min(SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.LastLevelPlayed, episode.MaxLevel);
		}	}
		public bool LastLevelGoldJustUnlocked
		{	get {
				return SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.LastLevelGoldJustUnlocked;
		}	}
		
		public int HighestCinematicPlayed
		{	get {
				return Mathf.Min(SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.HighestCinematicPlayed, episode.MaxCinematics);
		}	}
		
		
		public static bool IsLevelCompleted(int level)
		{
			// Level numbers index the saved arrays directly, so they must lie within those arrays'
			// bounds.
			return SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.LevelCompleted[level] == 1;
		}
		
		public static bool IsLevelNeverSeenOnWorldMap(int level)
		{
			return SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.LevelSeenOnWorldMap[level] == 0;
		}
		
		public void OnLevelCompletedLevel(int level, int levelTime)
		{	
			if(level == 1)
				TapjoyWrapper.ActionComplete("TAPJOY_ACTION_ID");
			
			MetricsManagerScript.Trigger(Metrics.Integer.LevelTime, levelTime, level);
			
			if(level == 6 && SaveGameGlobals.Instance.isFreemium == 1) 
                RatingPromptLauncher.ShowPromptRatingOnNextWorldMap = true;
				
			// Trigger metrics
			if (!ScenarioManager.IsSkipping)
			{			
				MetricsManagerScript.Trigger(Metrics.Event.WinsLevel);
			}

			// Check for best time
			if (levelTime <= SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.levelTime[level] ||
				SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.levelTime[level] == 0)
			{
				if(SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.levelTime[level] != 0)
					AchievementManager.Instance().EventOnBeatTime();
				
				SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.levelTime[level] = levelTime;
			}

			SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.LevelCompleted[level] = 1;
			
			// Runs after LevelCompleted is set, so the Save below writes both changes together.
			if (level > HighestLevelCompleted && level <= episode.MaxLevel)
			{
				SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.HighestLevelCompleted = level;
				MetricsManagerScript.Trigger(Metrics.Event.LevelProgression);
			}
			
			SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.Save();
			
			 // lotsa stats

			int min = ((level - 1) / 10) * 10 + 1;
			int max = Mathf.Min(min + 9, episode.MaxLevel);
			Hashtable flurryParams = new Hashtable();
			// Only levels up to HighestLevelCompleted, already updated above, are reported.
			for (int i = min; i <= max && i <= HighestLevelCompleted; i++)
			{
				int seconds = SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.levelTime[i];
				// Times go in 30-second buckets, e.g. 95 s gives 3, and anything above 900 s is
				// held at 30.
				int range = seconds / 30;
				if (seconds > 900)
					range = 30;
				flurryParams.Add("TIME_" + i, range);
			}
			
			CheckFacebookPost(level);
			
			FlurryLibBinding.LogEventWithParameters("LEVEL_" + min + "_" + max, flurryParams);
		}
		
		
		private void CheckFacebookPost(int level)
		{
			// Levels outside any chapter get chapterEnd 0 and never match, so only the last level
			// of a chapter can open the post dialog.
			if (EpisodesManager.Instance.SelectedContent.SaveGameIndex != 0 // no sharing for extra levels
				|| level == 40)
				return;
			
			int[] minMax = episode.GetChapterMinMaxOfLevel(level);
			int chapterEnd = minMax[1];
			// FacebookPostSent is indexed by the 1-based chapter number.
			if (level == chapterEnd && !SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.FacebookPostSent[episode.GetChapterOfLevel(level)])
			{
				// Show Facebook post dialog
				SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.FacebookPostLevel = level;
				SaveGameGlobals.Instance.Save();
				MonoBehaviour.Instantiate(AssetLoader.Load<GameObject>("FacebookPost"));
			}
		}

		
		public bool EpisodeCompleted()
		{
			// Compares the raw saved value, not the clamped HighestLevelCompleted property.
			return episode.MaxLevel == SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.HighestLevelCompleted;
		}
		
		public bool OnLevelCompletedGold(int level, bool gold)
		{
			if (gold)
			{
				// Returns true only on the first gold win of a level; later gold wins change and
				// save nothing.
				bool justUnlockedGold = SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.Gold[level] == 0;
				if (justUnlockedGold)
				{
					SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.Gold[level] = 1;
					// Bonus levels store gold but do not set the just-unlocked flag.
					if (!ProgressManager.IsBonusLevel(level))
					{
						SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.LastLevelGoldJustUnlocked = true;
					}
					SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.Save();
					return true;
				}
			}
			return false;
		}
		
		public static bool IsLevelWonWithGold(int level)
		{
			return SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.Gold[level] == 1;
		}
		
		public void OnCinematicPlayed(int cinematic)
		{
			// Only raises the saved maximum, so replaying an earlier cinematic changes nothing.
			if (cinematic > HighestCinematicPlayed && cinematic <= episode.MaxCinematics)
			{
				SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.HighestCinematicPlayed = cinematic;
				SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.Save();
			}
		}
		
		public bool IsCinematicPlayed(int cinematic)
		{
			// Cinematics unlock in order, so any number up to the highest one played counts as
			// played.
			return HighestCinematicPlayed >= cinematic;
		}
		
		public void UnlockAll()
		{
			// Unlock all episodes.
			SaveGameGlobals.Instance.DLCPurchased[0] = 1;
			SaveGameGlobals.Instance.DLCPurchased[1] = 1;

			// For each profile, every episode in turn becomes its current episode, so the last
			// episode visited stays current afterwards.
			foreach (KeyValuePair<int, SaveGameProfile> profileEntry in SaveGameGlobals.Instance.Profiles)
			{
				foreach (KeyValuePair<string, EpisodeConstants> episodeEntry in ProgressManager.Episodes)
				{
					profileEntry.Value.SetCurrentEpisode(episodeEntry.Value.ProductIdentifier);
					profileEntry.Value.CurrentEpisode.HighestLevelCompleted = episodeEntry.Value.MaxLevel;
					profileEntry.Value.CurrentEpisode.HighestCinematicPlayed = episodeEntry.Value.MaxCinematics;
					profileEntry.Value.CurrentEpisode.LastLevelPlayed = 1;

					for (int i = 0; i < profileEntry.Value.CurrentEpisode.LevelSeenOnWorldMap.Length; i++)
					{
						profileEntry.Value.CurrentEpisode.LevelSeenOnWorldMap[i] = 1;
					}
					// Unset times get a non-zero value, so the best-time check in
					// OnLevelCompletedLevel treats them as recorded.
					for (int i = 0; i < profileEntry.Value.CurrentEpisode.levelTime.Length; i++)
					{
						if (profileEntry.Value.CurrentEpisode.levelTime[i] == 0)
						{
							profileEntry.Value.CurrentEpisode.levelTime[i] = 5999;
						}
					}
					
					profileEntry.Value.CurrentEpisode.Save();
				}

				profileEntry.Value.Save();
			}
			SaveGameGlobals.Instance.Save();
		}
		
		void UnlockAllLevels()
		{
			// Goes through CurrentProgress for each level from 1 to MaxLevel with time 0 and gold.
			for (int i = 1; i <= episode.MaxLevel; i++)
			{
				ProgressManager.CurrentProgress.OnLevelCompletedLevel(i, 0);
				ProgressManager.CurrentProgress.OnLevelCompletedGold(i, true);
			}
		}
		
		public int HighestLevelPlayable
		{	get {
				// With MaxLevel 43: highest 5 gives 6 and highest 43 gives 43; on freemium,
				// highest 9 or more gives the same number back.
				if (HighestLevelCompleted == episode.MaxLevel
					|| HighestLevelCompleted >= 9 && SaveGameGlobals.Instance.isFreemium > 0) // allow 10th level on initial Freemium unlock
				{
					return HighestLevelCompleted;
				}
				else
				{
					return HighestLevelCompleted + 1;
				}
		}	}

		public int HighestCinematicPlayable
		{	get {
				// Cinematics has one entry per level from index 0, so index HighestLevelCompleted
				// gives the value for the next level; levels past its end take its last entry.
				return episode.Cinematics[Mathf.Min(HighestLevelCompleted, episode.Cinematics.Length - 1)];
		}	}
		
	}

	public static Progress CurrentProgress { get; private set; }

	public static int HighestLevelCompleted
	{	get {
			return CurrentProgress.HighestLevelCompleted;
	}	}
	
	public static int LastLevelCompleted
	{	get {
			return CurrentProgress.LastLevelPlayed;
	}	}

	/// <summary>
	/// Scans only the bonus list of the current episode.
	/// </summary>
	public static bool IsBonusLevel(int level)
	{
		foreach (int bonus in CurrentProgress.episode.BonusLevels)
		{
			if (bonus == level)
			{
				return true; 
			}
		}
		return false;
	}
	
	/// <summary>
	/// Level progress is saved before gold, and the scarab event fires on every gold win, not only
	/// a new one.
	/// </summary>
	public static bool OnLevelCompleted(int level, bool gold, int levelTime)
	{
		CurrentProgress.OnLevelCompletedLevel(level, levelTime);
		AchievementManager.Instance().EventOnLevelCompleted();
		bool unlockedGold = CurrentProgress.OnLevelCompletedGold(level, gold);
		if (gold)
			AchievementManager.Instance().EventOnScarabObtained();
		return unlockedGold;
	}
	
	public static int HighestLevelPlayable
	{	get {
			return CurrentProgress.HighestLevelPlayable;
	}	}

	public static bool WoldmapTravelCompleted
	{	get {
			return CurrentProgress.WoldmapTravelCompleted;
	}	}
	
	public static int GetCurrentChapter()
	{
		return CurrentProgress.CurrentChapter;
	}
	
	public static void Init()
	{
		int maxLevel;
		
		// The review build setting overrides both level counts.
		if(ConfigSwitcher.IsExtraLevels)
			maxLevel = 48;		    // extra levels
		else
			maxLevel = 43;		    // base game		
		
		if(ConfigSwitcher.IsPellaRaReviewBuild)
			maxLevel = 12;	        // level limit for review builds
		
		AddEpisode(
			new EpisodeConstants (
				DefaultEpisodeProductIdentifier,
				maxLevel,                    //maxLevel
				10,                         //maxCinematics
				new int[][]{                // chapters level minmax
					new int[]{1,12},
					new int[]{13,22},
					new int[]{23,32},
					new int[]{32,40},
					new int[]{41,43}},
				new int[]{					// for each level, the highest cinematic playable
					1, 1, 1, 1,
					2, 2, 2, 2,
					3, 3, 3, 3,
					4, 4, 4, 4,
					4, 4, 4, 5,
					5, 5, 6, 6,
					6, 6, 6, 6,
					7, 7, 7, 7,
					8, 8, 8, 8,
					9, 9, 9, 9,
				10, 10, 10, 10, 10
					},
				new int[]{ 41, 42, 43 }));        // bonus levels
		
		// Needs the default episode added above, or the dictionary lookup throws.
		SetCurrentEpisodeToDefault();
	}
	
	public static void AddEpisode(EpisodeConstants episode)
	{
		if (Episodes.ContainsKey(episode.ProductIdentifier))
		{
			Debug.LogWarning("Episode constants added twice.");
		}
		else
		{
			Episodes.Add(episode.ProductIdentifier, episode);
		}
	}

	public static void UnlockAll()
	{
		foreach (KeyValuePair<string, EpisodeConstants> episodeEntry in Episodes)
		{
			// Each new Progress also switches the current profile's episode before unlocking.
			Progress progress = new Progress(episodeEntry.Value);
			progress.UnlockAll();
		}
	}
	
	public static void SetCurrentEpisodeToDefault()
	{
		EpisodeConstants defaultEpisode = Episodes[DefaultEpisodeProductIdentifier];
		CurrentProgress = new Progress(defaultEpisode);
	}
	
	public static void SetCurrentEpisode(string episodeName)
	{
		if (Episodes.ContainsKey(episodeName))
		{
			EpisodeConstants episode = Episodes[episodeName];
			CurrentProgress = new Progress(episode);
		}
		else
		{
			// An unknown name leaves CurrentProgress as it was.
			Debug.Log(episodeName + " does not exist in progress manager.");
		}
	}
	
	public static float GetProfileProgressPercent(SaveGameProfile saveGameProfile)
	{
		if (saveGameProfile == null)
		{
			return 0;
		}
		
		SaveGameProfileEpisode freemiumEpisode = saveGameProfile.Episodes[ProgressManager.DefaultEpisodeProductIdentifier];
		
		// Scales the default episode's highest completed level by 2.5, e.g. 12 levels gives 30.
		return freemiumEpisode.HighestLevelCompleted * 2.5f;
	}
	
	public static string GetEpisodePercent(SaveGameProfile profile, int contentIndex)
	{
		string productIdentifier = EpisodesManager.Instance.ContentList[contentIndex].ProductIdentifier;
		// This switches the given profile's current episode as a side effect.
		profile.SetCurrentEpisode(productIdentifier);
		
		float levelsCompleted = profile.CurrentEpisode.HighestLevelCompleted;
		float totalLevels = Episodes[productIdentifier].MaxLevel;
		// Floors the share completed, e.g. 10 of 43 levels gives "23".
		return Mathf.Floor((levelsCompleted / totalLevels) * 100).ToString();
	}
}
