using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Finds the buildings of the loaded level.
/// </summary>
public class BuildingManager
{
	private static BuildingManager instance;
	
	public static BuildingManager Instance()
	{
		if (instance == null)
		{
			instance = new BuildingManager();
		}
		return instance;
	}
	
	/// <summary>
	/// Buildings of that type; a disabled building counts only with includeDisabled.
	/// </summary>
	public List<Building> GetBuildingsOfType(BuildingTypeID type, bool includeDisabled)
	{
		List<Building> found = new List<Building>();
		foreach (Building building in Object.FindObjectsOfType(typeof(Building)))
		{
			if (building.GetBuildingInfo() != null && building.GetBuildingInfo().buildingTypeID == type
				&& (includeDisabled || building.enabled))
			{
				found.Add(building);
			}
		}
		return found;
	}

	/// <summary>
	/// A new level starts with a new manager.
	/// </summary>
	public static void OnLevelWasLoaded(int level)
	{
		instance = null;
	}

	/// <summary>
	/// The level's big cavern, where the characters live; null if the level has none.
	/// </summary>
	public static Building GetBigCavern()
	{
		List<Building> caverns = Instance().GetBuildingsOfType(BuildingTypeID.BigCavern, true);
		return caverns.Count > 0 ? caverns[0] : null;
	}
}
