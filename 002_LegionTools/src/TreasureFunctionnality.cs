/// <summary>
/// A treasure plant: dug up, it gives what the level hid in it.
/// </summary>
public class TreasureFunctionnality : BaseFunctionnality
{
	public int TreasureFood;
	public int TreasureStone;

	public TreasureFunctionnality(Building owner) : base(owner)
	{
	}

	/// <summary>
	/// The treasure has been taken: the next one is empty until the level hides more.
	/// </summary>
	public void NextHarvest()
	{
		TreasureFood = 0;
		TreasureStone = 0;
	}
}
