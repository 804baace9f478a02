using UnityEngine;

/// <summary>
/// The level's objectives.
/// </summary>
public static class ObjectiveManager
{
	/// <summary>
	/// Holds no objective of a level yet, so a new level has nothing to drop.
	/// </summary>
	public static void OnLevelWasLoaded(int level)
	{
	}
}
