/// <summary>
/// An egg: what it gives depends on its kind and on whether it was ever ready to harvest.
/// </summary>
public class EggFunctionnality : BaseFunctionnality
{
	/// <summary>
	/// The last waiting state in which the egg could be harvested; Idle_Egg_StartUp while it never could.
	/// </summary>
	public BuildingStateID LastValidEggState = BuildingStateID.Idle_Egg_StartUp;
	private EggBuildingInfo mInfo;

	public EggFunctionnality(Building owner, EggBuildingInfo info) : base(owner)
	{
		mInfo = info;
	}

	public EggType EggType
	{
		get { return mInfo.EggType; }
	}

	/// <summary>
	/// The egg's harvest, or nothing if it was never ready.
	/// </summary>
	public void GetCurrentHarvest(out ResourceType type, out int value)
	{
		type = LastValidEggState == BuildingStateID.Idle_Egg_StartUp ? ResourceType.None : mInfo.HarvestType;
		value = type == ResourceType.None ? 0 : mInfo.HarvestAmount;
	}
}
