using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level's objectives.
/// </summary>
public static class ObjectiveManager
{
	private static List<Objective> mObjectives = new List<Objective>();

	public static IEnumerable<Objective> Objectives
	{
		get { return mObjectives; }
	}

	/// <summary>
	/// True once every objective of the level is completed.
	/// </summary>
	public static bool LevelCompleted
	{
		get { return mObjectives.Count > 0 && mObjectives.TrueForAll(objective => objective.IsCompleted()); }
	}

	/// <summary>
	/// A new level has no objectives until its start.
	/// </summary>
	public static void OnLevelWasLoaded(int level)
	{
		mObjectives = new List<Objective>();
	}

	/// <summary>
	/// The objectives of the level's data, one a line of [Objectives]: the event it counts, how many
	/// times, and its description's locale key.
	/// </summary>
	public static void Init(int level)
	{
		foreach (string[] words in LevelElementFactory.ReadSection(level, "Objectives"))
		{
			mObjectives.Add(new Objective(words[0], int.Parse(words[1]), words[2]));
		}
	}
}
