using UnityEngine;

/// <summary>
/// The depth order of the level's sprites.
/// </summary>
public static class ZManager
{
	/// <summary>
	/// Holds no depth of a level yet, so a new level has nothing to drop.
	/// </summary>
	public static void OnLevelWasLoaded(int level)
	{
	}
}
