using UnityEngine;

/// <summary>
/// What the world map shows as newly unlocked.
/// </summary>
public class WorldMapPageHandler
{
	private static WorldMapPageHandler instance;

	private int mCinematicUnlockValue;

	public static WorldMapPageHandler Instance()
	{
		if (instance == null)
		{
			instance = new WorldMapPageHandler();
		}
		return instance;
	}

	/// <summary>
	/// Remembers the highest cinematic that the progress unlocks now.
	/// </summary>
	public void UpdateCinematicUnlockValue()
	{
		mCinematicUnlockValue = ProgressManager.CurrentProgress.HighestCinematicPlayable;
	}
}
