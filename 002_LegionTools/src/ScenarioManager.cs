using UnityEngine;

/// <summary>
/// Runs a level's scenario.
/// </summary>
public static class ScenarioManager
{
	/// <summary>
	/// True while the player is skipping the scenario.
	/// </summary>
	public static bool IsSkipping;

	private static int mLevel;

	private static bool mActive;

	/// <summary>
	/// Chooses the scenario of that level; it starts with ActivateScenario.
	/// </summary>
	public static void OnLevelWasLoaded(int level)
	{
		mLevel = level;
		mActive = false;
		IsSkipping = false;
	}

	public static void ActivateScenario()
	{
		mActive = true;
	}
}
