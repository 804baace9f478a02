public class MarketBuildingInfo : BuildingInfo
{
	/// <summary>
	/// Seconds before the trader comes.
	/// </summary>
	public float TimeBeforeDeal;
}
