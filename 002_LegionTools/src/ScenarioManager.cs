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
}
