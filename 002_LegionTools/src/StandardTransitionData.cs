using System.Globalization;

/// <summary>
/// The building a construction, upgrade or demolition leads to, and a timer (a house's rent, a
/// market's trader) carried from one state into the next.
/// </summary>
public class StandardTransitionData : BaseTransitionData
{
	public BuildingTypeID myPendingBuildingInfos;
	public bool myTransitionTimerActive;
	public float myTransitionTimerValue;

	public StandardTransitionData()
	{
	}

	public StandardTransitionData(string[] parts)
	{
		myPendingBuildingInfos = (BuildingTypeID)int.Parse(parts[1], CultureInfo.InvariantCulture);
		myTransitionTimerActive = parts[2] == "1";
		myTransitionTimerValue = float.Parse(parts[3], CultureInfo.InvariantCulture);
	}

	// out: from;pending;timer active;timer value
	public override string Serialize()
	{
		return string.Join(";", base.Serialize(), ((int)myPendingBuildingInfos).ToString(CultureInfo.InvariantCulture),
			myTransitionTimerActive ? "1" : "0", myTransitionTimerValue.ToString("R", CultureInfo.InvariantCulture));
	}
}
