using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Counts the events of the level that its objectives ask for: one object in the level's scene.
/// </summary>
public class ObjectiveEventManager : MonoBehaviour
{
	private static ObjectiveEventManager instance;

	private Dictionary<string, int> mCounts = new Dictionary<string, int>();

	public static ObjectiveEventManager Instance()
	{
		if (instance == null)
		{
			instance = new GameObject("ObjectiveEventManager").AddComponent<ObjectiveEventManager>();
		}
		return instance;
	}

	/// <summary>
	/// How many times the event happened in the level; eventName is the name of its OnEvent method
	/// without OnEvent, e.g. "RockDemolished".
	/// </summary>
	public int GetCount(string eventName)
	{
		int count;
		mCounts.TryGetValue(eventName, out count);
		return count;
	}

	private void Count(string eventName)
	{
		mCounts[eventName] = GetCount(eventName) + 1;
	}

	public void OnEventTreasurePlantFound()
	{
		Count("TreasurePlantFound");
	}

	public void OnEventFoodEggProduced()
	{
		Count("FoodEggProduced");
	}

	public void OnEventFastEggProduced()
	{
		Count("FastEggProduced");
	}

	public void OnEventSlowEggProduced()
	{
		Count("SlowEggProduced");
	}

	public void OnEventStoneEggProduced()
	{
		Count("StoneEggProduced");
	}

	public void OnEventCarnivorousPlantFed()
	{
		Count("CarnivorousPlantFed");
	}

	public void OnEventRockDemolished()
	{
		Count("RockDemolished");
	}
}
