using UnityEngine;

public partial class Building
{
	/// <summary>
	/// A building waiting for the player; a timer handed on by the state before (a house's rent, a
	/// market's trader) goes on counting. The egg's waiting states are idle states too: in them the egg
	/// may be harvested.
	/// </summary>
	public class IdleState : BaseBuildingState
	{
		private Timer mContinuousTimer = new Timer();

		public IdleState(Building Owner, BuildingStateID id) : base(Owner)
		{
			mBuildingStateID = id;
			mBuildingStateFamilyID = BuildingStateFamilyID.Idle;
		}

		/// <summary>
		/// Through the carried timer's cycle: the wait for the trader of a market, the rent of a house.
		/// </summary>
		public override float GetProgress()
		{
			if (!mContinuousTimer.IsTimerRunning())
			{
				return -1.0f;
			}
			MarketBuildingInfo market = mOwner.mBuildingInfo as MarketBuildingInfo;
			float cycle = market != null ? market.TimeBeforeDeal : mOwner.mBuildingInfo.TimeBetweenCollectionInSeconds;
			return Mathf.Clamp01(mContinuousTimer.getTime() / cycle);
		}

		public override void EnterState()
		{
			base.EnterState();
			StandardTransitionData standardData = mTransitionData as StandardTransitionData;
			if (standardData != null && standardData.myTransitionTimerActive)
			{
				mContinuousTimer.startTime();
				mContinuousTimer.forceTime(standardData.myTransitionTimerValue);
			}

			EggFunctionnality egg;
			if ((mBuildingStateID == BuildingStateID.Wait_Egg_Growth || mBuildingStateID == BuildingStateID.Wait_Egg_Mature)
				&& BaseFunctionnality.GetThisFunctionnality<EggFunctionnality>(mOwner.BuildingFunctionnality, out egg))
			{
				egg.LastValidEggState = mBuildingStateID;
			}
		}

		public override void UpdateState()
		{
			mContinuousTimer.Update();
		}
	}
}
