/// <summary>
/// What a building state does; BuildingStateMachine picks the state of a family that suits the building.
/// </summary>
public enum BuildingStateFamilyID
{
	Idle,
	Construction,
	Upgrade,
	Destroy
}
