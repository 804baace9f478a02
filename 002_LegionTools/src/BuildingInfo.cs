using UnityEngine;

/// <summary>
/// What a kind of building is and costs.
/// </summary>
public class BuildingInfo
{
	public BuildingTypeID buildingTypeID;
	/// <summary>
	/// Price in gold (meat).
	/// </summary>
	public int GoldCost;
	public bool IsEmbelish;
	public bool IsObstacle;
}
