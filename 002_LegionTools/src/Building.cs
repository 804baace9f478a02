using UnityEngine;

/// <summary>
/// A building of the level; its states are nested in the other parts of this class. It runs its
/// current state each frame; BuildingStateMachine switches it from one state to the next.
/// </summary>
public partial class Building : MonoBehaviour
{
	private BuildingInfo mBuildingInfo;
	private BaseBuildingState mCurrentState;
	private Vector2 mCenterPosition;
	private int mUpgradeLevel;
	private bool mSelected;

	/// <summary>
	/// The building's sprite, and the one that a construction, upgrade or demolition fades in over it.
	/// </summary>
	private Sprite mCurrentSprite;
	private Sprite mConstructingSprite;
	private Sprite mEffectsSprite;
	/// <summary>
	/// The animation the effect sprite plays when it is shown.
	/// </summary>
	private string mEffectsSpriteAnimName = string.Empty;
	private Sprite mSmoke;

	/// <summary>
	/// When not empty, what the building's panel shows instead of its info's.
	/// </summary>
	private string mOverrideBuildingIcon = string.Empty;
	private string mOverrideBuildingDisplayName = string.Empty;
	private string mOverrideBuildingInfoText = string.Empty;

	private float mRentModifier;
	private int mRentModifierMaxJoy;

	private Timer mTransitionTimer;
	private float mTransitionDuration;

	/// <summary>
	/// Set by whoever starts a state; the state applies it once when it ends.
	/// </summary>
	public BasePayload Payload;
	public BaseFunctionnality BuildingFunctionnality;

	/// <summary>
	/// Places the building, as the level does: its sprite at that centre, idle.
	/// </summary>
	public void Init(BuildingInfo info, Vector2 centerPosition)
	{
		mCenterPosition = centerPosition;
		ChangeBuildingInfos(info);
		InstanciateCurrentSprite(info);
		BuildingStateMachine.SwitchState(BuildingStateFamilyID.Idle, this);
	}

	void Update()
	{
		if (mCurrentState != null)
		{
			mCurrentState.UpdateState();
		}
		if (mTransitionTimer != null)
		{
			UpdateTransition();
		}
	}

	public BuildingInfo GetBuildingInfo()
	{
		return mBuildingInfo;
	}

	public BaseBuildingState GetCurrentState()
	{
		return mCurrentState;
	}

	public void SwitchState(BuildingStateID id)
	{
		SwitchState(id, new BaseTransitionData());
	}

	/// <summary>
	/// Ends the current state and enters the new one with data, which learns the state it comes from.
	/// </summary>
	public void SwitchState(BuildingStateID id, BaseTransitionData data)
	{
		BaseBuildingState next = BuildingStateMachine.CreateState(id, this);
		next.mTransitionData = data;
		if (mCurrentState != null)
		{
			data.myTransitionFrom = mCurrentState.GetBuildingStateID();
		}
		ChangeState(next);
	}

	/// <summary>
	/// Puts the building back in the state that Serialize wrote, at the same point.
	/// </summary>
	public void RestoreState(string saved)
	{
		ChangeState(BaseBuildingState.Restore(this, saved));
	}

	private void ChangeState(BaseBuildingState next)
	{
		if (mCurrentState != null)
		{
			mCurrentState.ExitState();
		}
		mCurrentState = next;
		next.EnterState();
	}

	/// <summary>
	/// The building becomes another kind of building, with that kind's functionnality.
	/// </summary>
	private void ChangeBuildingInfos(BuildingInfo info)
	{
		mBuildingInfo = info;
		mRentModifier = info.RentModifier;
		mRentModifierMaxJoy = info.RentModifierMaxJoy;
		BuildingFunctionnality = BaseFunctionnality.Create(this, info);
	}

	private void SetBuildingUpgradeLevel()
	{
		mUpgradeLevel = mBuildingInfo.UpgradeLevel;
	}

	/// <summary>
	/// The building's centre, where its sprites and feedback go.
	/// </summary>
	public Vector2 GetCenterPositionWithOffset2()
	{
		return mCenterPosition;
	}

	private void SetSpriteCenterPosition(ref Sprite sprite)
	{
		sprite.SetCenterPosition(mCenterPosition);
	}

	private void InstanciateCurrentSprite(BuildingInfo info)
	{
		if (mCurrentSprite != null)
		{
			mCurrentSprite.FreeSprite();
		}
		mCurrentSprite = SpriteSet.InstanciateSprite(info.SpriteName, true);
		SetSpriteCenterPosition(ref mCurrentSprite);
	}

	/// <summary>
	/// The sprite of info, made transparent over the building's sprite to be faded in; with smoke,
	/// the building smokes until the state ends.
	/// </summary>
	private void InstantiateConstructingSprite(bool withSmoke, BuildingInfo info)
	{
		InstantiateConstructingSprite(info.SpriteName);
		if (withSmoke)
		{
			StartSmoke(mCenterPosition);
		}
	}

	private void InstantiateConstructingSprite(string spriteName)
	{
		if (mConstructingSprite != null)
		{
			mConstructingSprite.FreeSprite();
		}
		mConstructingSprite = SpriteSet.InstanciateSprite(spriteName, true);
		mConstructingSprite.SetDrawLayer(1);
		mConstructingSprite.SetColor(new Color(0, 0, 0, 0.0f));
		SetSpriteCenterPosition(ref mConstructingSprite);
	}

	private void StartSmoke(Vector2 position)
	{
		StopSmoke();
		mSmoke = SpriteSet.InstanciateSprite("construction_smoke", true);
		mSmoke.PlayAnim("loop", true);
		mSmoke.SetDrawLayer(2);
		mSmoke.SetCenterPosition(position);
	}

	private void StopSmoke()
	{
		if (mSmoke != null)
		{
			mSmoke.FreeSprite();
			mSmoke = null;
		}
	}

	/// <summary>
	/// The smoke's outro has ended.
	/// </summary>
	private void OutroFinished()
	{
		StopSmoke();
	}

	/// <summary>
	/// Fades the building's sprite into the sprite of that name over that many seconds.
	/// </summary>
	public void StartTransition(string spriteName, float seconds)
	{
		InstantiateConstructingSprite(spriteName);
		mTransitionDuration = seconds;
		mTransitionTimer = new Timer();
		mTransitionTimer.startTime();
	}

	private void UpdateTransition()
	{
		mTransitionTimer.Update();
		float factor = Mathf.Clamp01(mTransitionTimer.getTime() / mTransitionDuration);
		mConstructingSprite.SetColor(new Color(0, 0, 0, factor));
		if (factor >= 1.0f)
		{
			mCurrentSprite.FreeSprite();
			mCurrentSprite = mConstructingSprite;
			mCurrentSprite.SetDrawLayer(0);
			mConstructingSprite = null;
			mTransitionTimer = null;
		}
	}

	private void FoodChanged(int amount, bool playSound)
	{
		if (amount != 0)
		{
			ResourceAddedFeedback.CreateFeedback(mCenterPosition, "top_icon_steak", "+" + amount);
		}
		if (playSound)
		{
			AudioManager.PlaySFX("018_money_gained");
		}
	}

	private void StoneChanged(int amount)
	{
		if (amount != 0)
		{
			ResourceAddedFeedback.CreateFeedback(mCenterPosition, "top_icon_rock", "+" + amount);
		}
	}

	public bool IsSelected()
	{
		return mSelected;
	}

	public void UnSelect()
	{
		mSelected = false;
	}
}
