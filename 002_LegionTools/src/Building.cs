using UnityEngine;

/// <summary>
/// A building of the level; its states are nested in the other parts of this class.
/// </summary>
public partial class Building : MonoBehaviour
{
	private BuildingInfo mBuildingInfo;
	
	public BuildingInfo GetBuildingInfo()
	{
		return mBuildingInfo;
	}
}
