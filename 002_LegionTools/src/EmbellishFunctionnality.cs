using UnityEngine;

/// <summary>
/// An embellishment: once broken (not maintained in time) it shows the broken icon over it.
/// </summary>
public class EmbellishFunctionnality : BaseFunctionnality
{
	public bool IsBroken;
	private Sprite mBrokenIcon;

	public EmbellishFunctionnality(Building owner) : base(owner)
	{
	}

	/// <summary>
	/// Shows the sprites of the building's new state: the broken icon while broken.
	/// </summary>
	public void InitSpritesCorrespondingWithState(BuildingStateID state)
	{
		if (IsBroken && mBrokenIcon == null)
		{
			mBrokenIcon = SpriteSet.InstanciateSprite("icon_embelishment_broken", true);
			mBrokenIcon.SetDrawLayer(2);
			mBrokenIcon.SetCenterPosition(mOwner.GetCenterPositionWithOffset2());
		}
	}

	/// <summary>
	/// Each frame of a demolition: the icon fades out as the demolition goes on.
	/// </summary>
	public void UpdateSpritesCorrespondingWithState()
	{
		if (mBrokenIcon != null)
		{
			mBrokenIcon.SetColor(new Color(0, 0, 0, 1.0f - mOwner.GetCurrentState().GetProgress()));
		}
	}

	public override void CleanSprites()
	{
		if (mBrokenIcon != null)
		{
			mBrokenIcon.FreeSprite();
			mBrokenIcon = null;
		}
	}
}
