/// <summary>
/// The states a building can be in; a family's states are named FAMILY_VARIANT.
/// </summary>
public enum BuildingStateID
{
	Idle_Default,
	Idle_BuildSite,
	Idle_Egg_StartUp,
	Wait_Egg_Growth,
	Wait_Egg_Mature,
	Construction_Default,
	Upgrade_Default,
	Upgrade_DigTreasure,
	Destroy_Default,
	Destroy_Embellish,
	Destroy_Obstacle,
	Destroy_Nomad,
	HarvestEgg
}
