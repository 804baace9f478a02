/*
 * Upgrades a building to the next info while keeping its rent timer running. mUpgradeTimer
 * measures the upgrade against mActionDuration and drives the sprite cross-fade. mContinuousTimer
 * carries the collection timer handed in through StandardTransitionData and hands its value back
 * when the state switches to Idle, so a house keeps accruing rent during the upgrade. Exit
 * promotes the construction sprite, applies the pending payload and plays completion feedback.
 * Serialize writes only the next info and the upgrade timer.
 */
using common.serialization;
using System.Text;
using UnityEngine;

public partial class Building
{
	public class DefaultUpgradeState : BaseBuildingState
	{
		#region Parameters
		private BuildingInfo mNextBuildingInfo;
		private float mActionDuration;
		/// <summary>
		/// Collection timer carried through the upgrade; it runs only when the incoming transition
		/// data had its timer active.
		/// </summary>
		private Timer mContinuousTimer = new Timer();
		private Timer mUpgradeTimer = new Timer();
		#endregion

		#region Constructors
		public DefaultUpgradeState(Building Owner) : base(Owner)
		{
			mBuildingStateID = BuildingStateID.Upgrade_Default;
			mBuildingStateFamilyID = BuildingStateFamilyID.Upgrade;
		}
		#endregion

		// in: (-^)
		public override string Serialize()
		{
			const char MainSep = '@';
			StringBuilder builder = new StringBuilder(256); // Size is arbitrary
			builder.Append(base.Serialize());
			builder.Append(MainSep);
			builder.Append(mNextBuildingInfo.Serialize());
			builder.Append(MainSep);
			builder.Append(mUpgradeTimer.Serialize());
			return builder.ToString();
		}

		// in: base($) @ mNextBuildingInfo($) @ mUpgradeTimer
		protected override void RestoreValues(string saved)
		{
			const char MainSep = '@';
			base.RestoreValues(saved);
			// After the two base fields, index 2 holds the next info and index 3 the upgrade
			// timer.
			string[] parameters = saved.Split(MainSep);
			mNextBuildingInfo = (BuildingInfo)BuildingInfo.Deserialize(parameters[2]);
			mUpgradeTimer.Deserialize(parameters[3]);
		}

		public override BuildingInfo GetPendingBuildingInfo()
		{
			return mNextBuildingInfo;
		}

		public override float GetProgress()
		{
			if (mNextBuildingInfo != null)
			{
				return Mathf.Clamp01(mUpgradeTimer.getTime() / mActionDuration);
			}
			return 0.0f;
		}

		public override float GetRentProgress()
		{
			if (mContinuousTimer.IsTimerRunning() && mOwner.mBuildingInfo.IsHouse)
			{
				// Example: 30 s elapsed with 120 s between collections gives 0.25; -1 means no
				// rent bar is shown.
				return Mathf.Clamp01(mContinuousTimer.getTime() / mOwner.mBuildingInfo.TimeBetweenCollectionInSeconds);
			}
			return -1.0f;
		}

		#region override
		public override void EnterState()
		{
			base.EnterState();
			if (mTransitionData is StandardTransitionData)
			{
				StandardTransitionData standardData = mTransitionData as StandardTransitionData;
				mNextBuildingInfo = BuildingsInfoLoader.GetBuildingInfo(standardData.myPendingBuildingInfos);
				// The duration comes from the next info's build time, scaled by the character
				// speedup.
				mActionDuration = CharacterManager.Instance().GetCharacterTypeSpeedup() * mNextBuildingInfo.TimeToBuildInSeconds;

				if (standardData.myTransitionTimerActive)
				{
					mContinuousTimer.startTime();
					// The timer is started and then forced, so rent progress resumes from the
					// value it had reached before the upgrade.
					mContinuousTimer.forceTime(standardData.myTransitionTimerValue);
				}

				if (!mUpgradeTimer.IsTimerRunning())
				{
					mUpgradeTimer.startTime();
				}
			}

			mOwner.InstantiateConstructingSprite(true, mNextBuildingInfo);
		}

		public override void ExitState()
		{
			base.ExitState();
			Exit();	
		}

		public override void UpdateState()
		{
			if (mContinuousTimer.IsTimerRunning())
			{
				if (mOwner.mBuildingInfo.IsHouse)
				{
					// Joy speeds up rent: joy 50 with a max joy of 100 and a modifier of 0.5 gives
					// a factor of 1.25; joy at or above the max gives the modifier plus 1.
					float Factor = Mathf.Clamp((float)ResourceManager.Instance().GetJoy() / mOwner.mRentModifierMaxJoy, 0.0f, 1.0f) * mOwner.mRentModifier + 1.0f;
					mContinuousTimer.ChangeScaleFactor(Factor);
				}

				mContinuousTimer.Update();
				if (mOwner.mBuildingInfo.IsHouse && mContinuousTimer.getTime() > mOwner.mBuildingInfo.TimeBetweenCollectionInSeconds)
				{
					// Wraps instead of resetting: 125 s with 120 s between collections leaves 5 s.
					mContinuousTimer.forceTime(mContinuousTimer.getTime() - mOwner.mBuildingInfo.TimeBetweenCollectionInSeconds);
				}
			}

			mUpgradeTimer.Update();
			if (mUpgradeTimer.getTime() > mActionDuration)
			{
				mOwner.mConstructingSprite.SetColor(new Color(0, 0, 0, 1.0f));
				mOwner.mCurrentSprite.SetColor(new Color(0, 0, 0, 0.0f));
				mOwner.ChangeBuildingInfos(mNextBuildingInfo);

				if (mTransitionData is StandardTransitionData)
				{
					StandardTransitionData standardData = mTransitionData as StandardTransitionData;
					if (standardData.myTransitionTimerActive)
					{
						// The carried timer value is written back into the same transition data
						// that is passed to Idle, so the rent timer continues there.
						standardData.myTransitionTimerValue = mContinuousTimer.getTime();
					}
				}

				BuildingStateMachine.SwitchState(BuildingStateFamilyID.Idle, mOwner, mTransitionData);
			}
			else
			{
				float Factor = Mathf.Clamp01(mUpgradeTimer.getTime() / mActionDuration);
				mOwner.mConstructingSprite.SetColor(new Color(0, 0, 0, Factor));
				mOwner.mCurrentSprite.SetColor(new Color(0, 0, 0, Mathf.Clamp01(1.0f - Factor + 0.25f)));
			}
		}
		#endregion

		#region Private tools
		private void Exit()
		{
			mOwner.mEffectsSpriteAnimName = "upgrade";
			AudioManager.PlaySFX("036_upgrade_completed");
			AchievementManager.Instance().EventOnBuildingsBuilt(mOwner.mBuildingInfo);

			// Payload is used without a null check, so it must be set when the upgrade ends.
			mOwner.Payload.Apply();
			mOwner.Payload = null;

			mOwner.SetBuildingUpgradeLevel();

			if (mOwner.mSmoke != null)
			{
				mOwner.mSmoke.PlayAnim("outro", false);
				mOwner.mSmoke.SetAnimCompleteDelegate(mOwner.OutroFinished);
			}

			mOwner.mCurrentSprite.FreeSprite();
			mOwner.mCurrentSprite = mOwner.mConstructingSprite;
			mOwner.mCurrentSprite.SetDrawLayer(0);
			mOwner.SetSpriteCenterPosition(ref mOwner.mCurrentSprite);
			mOwner.mCurrentSprite.SetColor(new Color(0, 0, 0, 1.0f));
			mOwner.mConstructingSprite = null;
			mOwner.mCurrentSprite.hidden = false;
			mNextBuildingInfo = null;
		}
		#endregion
	}
}
