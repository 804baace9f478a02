/// <summary>
/// What a harvest gives: a resource, or a set of mounts that spruces up all the characters.
/// </summary>
public enum ResourceType
{
	None,
	Food,
	Stone,
	SpruceFirstSet,
	SpruceSecondSet
}
