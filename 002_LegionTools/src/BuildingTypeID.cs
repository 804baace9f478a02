/// <summary>
/// Kinds of building; EmbelishMin and EmbelishMax are two of the six embellishments.
/// </summary>
public enum BuildingTypeID
{
	Market,
	smoker,
	Catapult_State4,
	EmbelishMin,
	Crystal,
	Statue,
	Fountain,
	EmbelishMax,
	MusicalHorn,
	BuildSite,
	EmbelishSite,
	House01_State1,
	House01_State2,
	BigCavern,
	FoodEgg,
	StoneEgg,
	FastUnknownEgg,
	SlowUnknownEgg,
	Treasure,
	CarnivorousPlant,
	Rock
}
