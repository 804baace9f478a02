using UnityEngine;

public partial class Building
{
	/// <summary>
	/// Construction: the building that the transition data names fades in over the build site, over
	/// its build time scaled by the character speed-up; an egg is shown at once instead.
	/// </summary>
	public partial class DefaultConstructionState : BaseBuildingState
	{
		#region Parameters
		private BuildingInfo mBuildingInfo;
		private float mActionDuration;
		private Timer mBuildingTimer = new Timer();
		#endregion

		#region Constructors
		public DefaultConstructionState(Building Owner) : base(Owner)
		{
			mBuildingStateID = BuildingStateID.Construction_Default;
			mBuildingStateFamilyID = BuildingStateFamilyID.Construction;
		}
		#endregion

		public override float GetProgress()
		{
			return Mathf.Clamp01(mBuildingTimer.getTime() / mActionDuration);
		}

		#region override
		public override void EnterState()
		{
			base.EnterState();
			StandardTransitionData standardData = mTransitionData as StandardTransitionData;
			mBuildingInfo = BuildingsInfoLoader.GetBuildingInfo(standardData.myPendingBuildingInfos);
			mActionDuration = CharacterManager.Instance().GetCharacterTypeSpeedup() * mBuildingInfo.TimeToBuildInSeconds;
			if (!mBuildingTimer.IsTimerRunning())
			{
				mBuildingTimer.startTime();
			}

			if (mBuildingInfo.IsEgg)
			{
				mOwner.InstanciateCurrentSprite(mBuildingInfo);
			}
			else
			{
				mOwner.InstantiateConstructingSprite(true, mBuildingInfo);
			}
		}

		public override void ExitState()
		{
			base.ExitState();
			Exit();
		}
		#endregion
	}
}
