/// <summary>
/// Switches buildings between their states: a family's state is the one that suits the building's info.
/// </summary>
public static class BuildingStateMachine
{
	/// <summary>
	/// Resolves the family to a concrete state for this building's info, then hands that state to
	/// the building with empty transition data.
	/// </summary>
	public static void SwitchState(BuildingStateFamilyID family, Building building)
	{
		// A fresh BaseTransitionData is passed, so the chosen state gets a data object even when
		// the caller has none.
		SwitchState(family, building, new BaseTransitionData());
	}

	public static void SwitchState(BuildingStateFamilyID family, Building building, BaseTransitionData data)
	{
		// The family is resolved against this building's own info, so two buildings asked for the
		// same family can land in different states; the info must be non-null.
		building.SwitchState(GetStateOfFamily(family, building.GetBuildingInfo()), data);
	}

	public static void SwitchState(BuildingStateID id, Building building)
	{
		// Skips family resolution and uses the exact state given; this is the way to reach states
		// that no family yields, such as HarvestEgg or the Wait_Egg_ states.
		building.SwitchState(id);
	}

	private static BuildingStateID GetStateOfFamily(BuildingStateFamilyID family, BuildingInfo info)
	{
		switch (family)
		{
			case BuildingStateFamilyID.Construction:
				return BuildingStateID.Construction_Default;
			case BuildingStateFamilyID.Upgrade:
				return info.IsTreasure ? BuildingStateID.Upgrade_DigTreasure : BuildingStateID.Upgrade_Default;
			case BuildingStateFamilyID.Destroy:
				// The checks run in order: a building flagged both nomad and obstacle gets
				// Destroy_Nomad, and an obstacle that is also an embellishment gets
				// Destroy_Obstacle.
				if (info.IsNomad)
				{
					return BuildingStateID.Destroy_Nomad;
				}
				if (info.IsObstacle)
				{
					return BuildingStateID.Destroy_Obstacle;
				}
				return info.IsEmbelish ? BuildingStateID.Destroy_Embellish : BuildingStateID.Destroy_Default;
			// Idle, and any family without its own case, lands here.
			default:
				// The build-site type is checked before the egg flag, so a build site takes
				// Idle_BuildSite even if it is flagged as an egg.
				if (info.buildingTypeID == BuildingTypeID.BuildSite)
				{
					return BuildingStateID.Idle_BuildSite;
				}
				return info.IsEgg ? BuildingStateID.Idle_Egg_StartUp : BuildingStateID.Idle_Default;
		}
	}

	public static Building.BaseBuildingState CreateState(BuildingStateID id, Building building)
	{
		switch (id)
		{
			case BuildingStateID.Construction_Default:
				return new Building.DefaultConstructionState(building);
			case BuildingStateID.Upgrade_Default:
				return new Building.DefaultUpgradeState(building);
			case BuildingStateID.Upgrade_DigTreasure:
				return new Building.DigTreasureUpgradeState(building);
			case BuildingStateID.Destroy_Default:
				return new Building.DefaultDestroyState(building);
			case BuildingStateID.Destroy_Embellish:
				return new Building.EmbellishDestroyState(building);
			case BuildingStateID.Destroy_Obstacle:
				return new Building.ObstacleDestroyState(building);
			case BuildingStateID.Destroy_Nomad:
				return new Building.NomadDestroyState(building);
			case BuildingStateID.HarvestEgg:
				return new Building.EggHarvestState(building);
			// Every id without its own class, including the Idle_ and Wait_Egg_ ones, becomes an
			// IdleState that receives the id.
			default:
				return new Building.IdleState(building, id);
		}
	}
}
