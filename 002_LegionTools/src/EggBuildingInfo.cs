public class EggBuildingInfo : BuildingInfo
{
	public EggType EggType;
	/// <summary>
	/// What the egg gives when harvested once it may be.
	/// </summary>
	public ResourceType HarvestType;
	public int HarvestAmount;
}
