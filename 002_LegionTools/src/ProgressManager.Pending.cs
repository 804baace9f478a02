// Temporary, until Progress.cs comes into the build (issue 8): the part of its ProgressManager
// that SaveGameProfileEpisode needs, copied from it. Delete this file and its Compile item then.
using System.Collections.Generic;
using UnityEngine;

public static class ProgressManager
{
	public static Dictionary<string, EpisodeConstants> Episodes =
		new Dictionary<string, EpisodeConstants>();
	
	public class EpisodeConstants
	{
		public readonly int[] BonusLevels;
		public readonly int MaxLevel;
		public readonly int MaxCinematics;
		public readonly string ProductIdentifier;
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
	}
	
	public class Progress
	{
		public Progress(EpisodeConstants episode)
		{
			this.episode = episode;
			
			if (SaveGameGlobals.Instance.CurrentProfile != null)
			{
				SaveGameGlobals.Instance.CurrentProfile.SetCurrentEpisode(episode.ProductIdentifier);
			}
		}
		
		public readonly ProgressManager.EpisodeConstants episode;
	}
	
	public static Progress CurrentProgress { get; private set; }
	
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
	
	public static void SetCurrentEpisode(string episodeName)
	{
		if (Episodes.ContainsKey(episodeName))
		{
			EpisodeConstants defaultEpisode = Episodes[episodeName];
			CurrentProgress = new Progress(defaultEpisode);
		}
		else
		{
			Debug.Log(episodeName + " does not exist in progress manager.");
		}
	}
}
