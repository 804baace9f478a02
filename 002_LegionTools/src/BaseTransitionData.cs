using System.Globalization;
using common.serialization;

/// <summary>
/// What a building state is given on entry: the state the building comes from, set by the switch.
/// </summary>
public class BaseTransitionData : ISerializable
{
	public BuildingStateID myTransitionFrom;

	// out: from
	public virtual string Serialize()
	{
		return ((int)myTransitionFrom).ToString(CultureInfo.InvariantCulture);
	}

	// in: from[;StandardTransitionData's fields]
	public static ISerializable Deserialize(string s)
	{
		string[] parts = s.Split(';');
		BaseTransitionData data = parts.Length == 1 ? new BaseTransitionData() : new StandardTransitionData(parts);
		data.myTransitionFrom = (BuildingStateID)int.Parse(parts[0], CultureInfo.InvariantCulture);
		return data;
	}
}
