/*
 * Stores one profile's progress in one episode under the preference path profile/Episodes/episode,
 * loading saved values when it is built. Level-indexed arrays use the level number as the index.
 */
using UnityEngine;

public class SaveGameProfileEpisode : SavableData
{
	#region Constructors
	/// <summary>
	/// Load runs at once, so a new object already holds any saved values.
	/// </summary>
	public SaveGameProfileEpisode(string profile, string episode) : base(new WSPlayerPrefs(profile + "/Episodes/" + episode))
	{
		Load();
	}
	#endregion
	
	#region Members
		public int     LastLevelPlayed = 1;
		
	    public int     HighestLevelCompleted;
	    /// <summary>
	    /// A value of 1 marks a completed level and 0 an unfinished one.
	    /// </summary>
	    public int[]   LevelCompleted = new int[100];
		
	    public int[]   LevelSeenOnWorldMap = new int[100];
		
	    public int     HighestCinematicPlayed;

		public int[]   Gold = new int[100];
		
	    public bool    WoldmapTravelCompleted;
		
		public bool    WorldmapTutorialPlayed;
		
		public bool    ExtraLevelTutorialPlayed;
		
		public bool    LastLevelGoldJustUnlocked;
		
		public bool    PyramidAlreadyUnlocked;

	    /// <summary>
	    /// Best time per level; 0 means none recorded.
	    /// </summary>
	    public int[]   levelTime = new int[100];

		// Facebook posts
		public bool[]  FacebookPostSent = new bool[6];
		/// <summary>
		/// The level whose chapter-end post is pending, set just before the post dialog is created.
		/// </summary>
		public int	   FacebookPostLevel =1;
		public bool	   CreditsShownAfterLastCinematic = false; // Show during or after last cinematic
	#endregion
	
	#region Save blank values and constructors
	/// <summary>
    /// Reset this instance.
    /// </summary>
	protected override void InitValues()
	{
		HighestLevelCompleted = 0;
		HighestCinematicPlayed = 0;
		WoldmapTravelCompleted = false;
		LastLevelPlayed = 1;
		WorldmapTutorialPlayed = false;
		ExtraLevelTutorialPlayed = false;
		LastLevelGoldJustUnlocked = false;
		PyramidAlreadyUnlocked = false;
		FacebookPostLevel = 1;
		CreditsShownAfterLastCinematic = false;
		for (int i = 0; i < LevelCompleted.Length; i++)
		{
			LevelCompleted[i] = 0;
		}
		for (int i = 0; i < LevelSeenOnWorldMap.Length; i++)
		{
			LevelSeenOnWorldMap[i] = 0;
		}
		for (int i = 0; i < Gold.Length; i++)
		{
			Gold[i] = 0;
		}
		for (int i = 0; i < levelTime.Length; i++)
		{
			levelTime[i] = 0;
		}
		for (int i = 0; i < 4; i++)
		{
			FacebookPostSent[i] = false;
		}
	}
	#endregion
	
	/// <summary>
	/// Counts gold levels, then subtracts gold on the current episode's bonus levels: gold on
	/// levels 1, 2 and 41 gives 2.
	/// </summary>
	public int GetGoldCount()
	{
		int count = 0;
		for (int i = 0; i < Gold.Length; i++)
		{
			if (Gold[i] == 1)
			{
				count++;
			}
			
		}
		foreach (var bonus in ProgressManager.CurrentProgress.episode.BonusLevels)
		{
			if (Gold[bonus] == 1)
			{
				count--;
			}
		}
		return count;
	}
	
	public void OnProfileNameChanged(string newName, string episode)
	{
		// Moves the stored preferences to the path under the new profile name.
		Preferences.Move(newName + "/Episodes/" + episode);
	}
}
