/// <summary>
/// Three fixed codes, with zero as None, so a default SpruceType means none.
/// </summary>
public enum SpruceType
{
	SpruceType_None = 0,
	SpruceType_FirstSet = 1,
	SpruceType_SecondSet = 2
}
