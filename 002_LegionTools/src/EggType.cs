/// <summary>
/// The kinds of egg, as EggBuildingInfo.EggType holds them.
/// </summary>
public enum EggType
{
	FoodEgg,
	FastUnknownEgg,
	SlowUnknownEgg,
	StoneEgg
}
