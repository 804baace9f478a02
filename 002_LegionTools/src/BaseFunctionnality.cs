/// <summary>
/// What a building does besides being built, upgraded and demolished; a building's functionnality
/// follows its info (Create).
/// </summary>
public class BaseFunctionnality
{
	protected Building mOwner;

	public BaseFunctionnality(Building owner)
	{
		mOwner = owner;
	}

	/// <summary>
	/// The functionnality for that info: an egg's, a treasure's, an embellishment's, or this plain one.
	/// </summary>
	public static BaseFunctionnality Create(Building owner, BuildingInfo info)
	{
		if (info.IsEgg)
		{
			return new EggFunctionnality(owner, (EggBuildingInfo)info);
		}
		if (info.IsTreasure)
		{
			return new TreasureFunctionnality(owner);
		}
		if (info.IsEmbelish)
		{
			return new EmbellishFunctionnality(owner);
		}
		return new BaseFunctionnality(owner);
	}

	/// <summary>
	/// True when src is a T, given in found.
	/// </summary>
	public static bool GetThisFunctionnality<T>(BaseFunctionnality src, out T found) where T : BaseFunctionnality
	{
		found = src as T;
		return found != null;
	}

	/// <summary>
	/// The building's demolition starts.
	/// </summary>
	public virtual void IsEnteringDemolishPhase()
	{
	}

	/// <summary>
	/// Frees the sprites the functionnality shows over the building.
	/// </summary>
	public virtual void CleanSprites()
	{
	}
}
