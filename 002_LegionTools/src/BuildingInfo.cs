using System;
using common.serialization;
using UnityEngine;

/// <summary>
/// What a kind of building is and costs. The values come from the building data (BuildingsInfoLoader).
/// </summary>
public class BuildingInfo : ISerializable
{
	public BuildingTypeID buildingTypeID;
	/// <summary>
	/// Price in gold (meat).
	/// </summary>
	public int GoldCost;
	public bool IsEmbelish;
	public bool IsObstacle;
	public bool IsRockObstacle;
	/// <summary>
	/// A carnivorous plant, fed to be removed.
	/// </summary>
	public bool IsNomad;
	public bool IsTreasure;
	public bool IsEgg;
	public bool IsHouse;
	public string SpriteName;
	public string IconName;
	public string DisplayName;
	public float TimeToBuildInSeconds;
	public float TimeToCollectInSeconds;
	public float TimeBetweenCollectionInSeconds;
	/// <summary>
	/// The rent of a house runs up to 1 + RentModifier times faster as joy goes up to RentModifierMaxJoy.
	/// </summary>
	public float RentModifier;
	public int RentModifierMaxJoy = 1;
	/// <summary>
	/// What the building adds to the level's joy.
	/// </summary>
	public int Joy;
	public int UpgradeLevel;

	// out: the type; the rest is in the building data.
	public string Serialize()
	{
		return buildingTypeID.ToString();
	}

	public static ISerializable Deserialize(string s)
	{
		return BuildingsInfoLoader.GetBuildingInfo((BuildingTypeID)Enum.Parse(typeof(BuildingTypeID), s));
	}
}
