using System.Collections.Generic;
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

	/// <summary>
	/// Something the level tells the scenario, which may wait for it.
	/// </summary>
	public class ScenarioTrigger
	{
		public class BuildingActionDone : ScenarioTrigger
		{
			public Building Building;

			public BuildingActionDone(Building building)
			{
				Building = building;
			}
		}

		public class ObstacleRemoved : ScenarioTrigger
		{
			/// <summary>
			/// The sprite of the obstacle, which names it in the scenario.
			/// </summary>
			public string SpriteName;

			public ObstacleRemoved(string spriteName)
			{
				SpriteName = spriteName;
			}
		}
	}

	/// <summary>
	/// The triggers sent, oldest first, for the scenario to read.
	/// </summary>
	public static readonly List<ScenarioTrigger> SentTriggers = new List<ScenarioTrigger>();

	public static void SendTrigger(ScenarioTrigger trigger)
	{
		SentTriggers.Add(trigger);
	}
}
