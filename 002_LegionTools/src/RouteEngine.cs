using UnityEngine;

/// <summary>
/// The routes that the level's characters walk.
/// </summary>
public static class RouteEngine
{
	/// <summary>
	/// Holds no route of a level yet, so a new level has nothing to drop.
	/// </summary>
	public static void OnLevelWasLoaded(int level)
	{
	}
}
