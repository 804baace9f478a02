/// <summary>
/// Gold (food) and stones added to the level's resources.
/// </summary>
public class IncomePayload : BasePayload
{
	public int Gold;
	public int Stones;

	public IncomePayload(int gold, int stones)
	{
		Gold = gold;
		Stones = stones;
	}

	public override void Apply()
	{
		ResourceManager.Instance().AddGold(Gold);
		ResourceManager.Instance().AddStones(Stones);
	}
}
