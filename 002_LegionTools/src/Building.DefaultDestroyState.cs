/*
 * Demolishes a building into another building type over time. EnterState picks the target info
 * from the transition data, starts the destroy timer unless a restored one is already running, and
 * sets the duration. UpdateState cross-fades the construction sprite over the current one and,
 * once the duration has passed, swaps in the target info and switches to Idle. ExitState then
 * applies the pending payload, promotes the construction sprite and fires sound and achievement
 * events. Serialize and RestoreValues keep the target info and the timer, so a demolition can
 * resume after loading.
 */
using common.serialization;
using System.Text;
using UnityEngine;

public partial class Building
{
	public class DefaultDestroyState : BaseBuildingState
	{
		#region Parameters
		/// <summary>
		/// The building that remains once demolition ends; it is nulled in ExitState.
		/// </summary>
		private BuildingInfo mDestroyedBuildingInfo;
		private float mActionDuration;
		private Timer mDestroyTimer = new Timer();
		#endregion

		#region Constructors
		public DefaultDestroyState(Building Owner) : base(Owner)
		{
			mBuildingStateID = BuildingStateID.Destroy_Default;
			mBuildingStateFamilyID = BuildingStateFamilyID.Destroy;
		}
		#endregion

		// in: (-^)
		public override string Serialize()
		{
			const char MainSep = '@';
			StringBuilder builder = new StringBuilder(256); // Size is arbitrary
			builder.Append(base.Serialize());
			builder.Append(MainSep);
			builder.Append(mDestroyedBuildingInfo.Serialize());
			builder.Append(MainSep);
			builder.Append(mDestroyTimer.Serialize());
			return builder.ToString();
		}

		// in: base($) @ mDestroyedBuildingInfo($) @ mDestroyTimer
		protected override void RestoreValues(string saved)
		{
			const char MainSep = '@';
			base.RestoreValues(saved);
			// Indices 2 and 3 rely on the base text splitting into exactly two fields and on
			// neither nested string containing '@'.
			string[] parameters = saved.Split(MainSep);
			mDestroyedBuildingInfo = (BuildingInfo)BuildingInfo.Deserialize(parameters[2]);
			mDestroyTimer.Deserialize(parameters[3]);
		}

		public override float GetProgress()
		{
			return Mathf.Clamp01(mDestroyTimer.getTime() / mActionDuration);
		}

		#region override
		public override void EnterState()
		{
			base.EnterState();
			if (mTransitionData is StandardTransitionData)
			{
				StandardTransitionData standardData = mTransitionData as StandardTransitionData;
				mDestroyedBuildingInfo = BuildingsInfoLoader.GetBuildingInfo(standardData.myPendingBuildingInfos);

				// A timer restored by RestoreValues is already running, so it keeps its elapsed
				// time instead of restarting.
				if (!mDestroyTimer.IsTimerRunning())
				{
					mDestroyTimer.startTime();
				}
			}

			// For these kinds the old icon and name are kept as overrides while the info changes;
			// every other kind clears both.
			if (mOwner.mBuildingInfo.IsNomad || mOwner.mBuildingInfo.IsTreasure || mOwner.mBuildingInfo.IsObstacle)
			{
				mOwner.mOverrideBuildingIcon = mOwner.mBuildingInfo.IconName;
				mOwner.mOverrideBuildingDisplayName = mOwner.mBuildingInfo.DisplayName;
			}
			else
			{
				mOwner.mOverrideBuildingIcon = string.Empty;
				mOwner.mOverrideBuildingDisplayName = string.Empty;
			}

			mOwner.BuildingFunctionnality.IsEnteringDemolishPhase();

			mOwner.InstantiateConstructingSprite(true, mDestroyedBuildingInfo);

			// This uses the current building's build time, not the target's: a speedup of 0.5 and
			// a build time of 60 s give 30 s.
			mActionDuration = CharacterManager.Instance().GetCharacterTypeSpeedup() * mOwner.GetBuildingInfo().TimeToBuildInSeconds;
		}

		public override void ExitState()
		{
			base.ExitState();

			mOwner.mEffectsSpriteAnimName = string.Empty;
			mOwner.Payload.Apply();
			mOwner.Payload = null;

			mOwner.StopSmoke();

			mOwner.mCurrentSprite.FreeSprite();
			mOwner.mCurrentSprite = mOwner.mConstructingSprite;
			mOwner.mCurrentSprite.SetDrawLayer(0);
			mOwner.SetSpriteCenterPosition(ref mOwner.mCurrentSprite);
			mOwner.mCurrentSprite.SetColor(new Color(0, 0, 0, 1.0f));
			mOwner.mConstructingSprite = null;
			mOwner.mCurrentSprite.hidden = false;

			mOwner.SetBuildingUpgradeLevel();

			// Joy is recomputed only after the upgrade level has been reset for the new info.
			ResourceManager.Instance().UpdateJoyAmount();

			mDestroyedBuildingInfo = null;

			AudioManager.PlaySFX("035_demolish_completed");
			AchievementManager.Instance().EventOnBuildingDestroyed(mOwner);
		}

		public override void UpdateState()
		{
			mDestroyTimer.Update();
			if (mDestroyTimer.getTime() > mActionDuration)
			{
				mOwner.mConstructingSprite.SetColor(new Color(0, 0, 0, 1.0f));
				mOwner.mCurrentSprite.SetColor(new Color(0, 0, 0, 0.0f));
				// Functionality sprites are cleaned before the info changes to the target type.
				mOwner.BuildingFunctionnality.CleanSprites();
				mOwner.ChangeBuildingInfos(mDestroyedBuildingInfo);
				BuildingStateMachine.SwitchState(BuildingStateFamilyID.Idle, mOwner);
			}
			else
			{
				float Factor = Mathf.Clamp01(mDestroyTimer.getTime() / mActionDuration);
				mOwner.mConstructingSprite.SetColor(new Color(0, 0, 0, Factor));
				mOwner.mCurrentSprite.SetColor(new Color(0, 0, 0, Mathf.Clamp01(1.0f - Factor + 0.25f)));
			}		
		}
		#endregion
	}
}
