/*
 * Finishes a building's construction. UpdateState advances the construction timer and cross-fades
 * the construction sprite in over the current one. Once the duration has passed, it installs the
 * new building info and switches the owner to the Idle family. Exit plays the completion feedback,
 * applies the owner's pending payload and promotes the construction sprite to be the building's
 * current sprite. Both methods read mBuildingInfo, mActionDuration and mBuildingTimer, which this
 * part of the class reads but never sets.
 */
using common.serialization;
using UnityEngine;

public partial class Building
{
	public partial class DefaultConstructionState : BaseBuildingState
	{
		#region override
		public override void UpdateState()
		{
			// With no target info the state does nothing at all, so the timer does not advance
			// either.
			if (mBuildingInfo != null)
			{
				mBuildingTimer.Update();
				if (mBuildingTimer.getTime() > mActionDuration)
				{
					// Eggs skip every sprite fade in this state; only non-egg buildings snap the
					// construction sprite opaque and the old sprite transparent.
					if (!mBuildingInfo.IsEgg)
					{
						mOwner.mConstructingSprite.SetColor(new Color(0, 0, 0, 1.0f));
						mOwner.mCurrentSprite.SetColor(new Color(0, 0, 0, 0.0f));
					}
					mOwner.ChangeBuildingInfos(mBuildingInfo);
					if (mBuildingInfo.buildingTypeID == BuildingTypeID.Market)
					{
						StandardTransitionData standardData = new StandardTransitionData();
						// The sooner the player buys the market, the sooner the trader will come, not a full day later.
						standardData.myTransitionTimerActive = true;
						// This is read after ChangeBuildingInfos, so the owner's info is already
						// the market one: with TimeBeforeDeal 100, the Idle state receives a timer
						// value of 90.
						standardData.myTransitionTimerValue = ((MarketBuildingInfo)mOwner.mBuildingInfo).TimeBeforeDeal * 0.9f;
						BuildingStateMachine.SwitchState(BuildingStateFamilyID.Idle, mOwner, standardData);
					}
					else
					{
						BuildingStateMachine.SwitchState(BuildingStateFamilyID.Idle, mOwner);
					}
				}
				else if (!mBuildingInfo.IsEgg)
				{
					float Factor;
					// Worked example: halfway through, Factor 0.5 gives the new sprite alpha 0.5
					// and the old one 0.75. The old sprite stays fully opaque until Factor 0.25
					// and ends at 0.25, not 0.
					Factor = Mathf.Clamp01(mBuildingTimer.getTime() / mActionDuration);
					mOwner.mConstructingSprite.SetColor(new Color(0, 0, 0, Factor));
					mOwner.mCurrentSprite.SetColor(new Color(0, 0, 0, Mathf.Clamp01(1.0f - Factor + 0.25f)));
				}
			}
		}
		#endregion

		#region Private tools
		private void Exit()
		{
			AudioManager.PlaySFX("033_construction_completed");
			AchievementManager.Instance().EventOnBuildingsBuilt(mBuildingInfo);

			if (mBuildingInfo.buildingTypeID == BuildingTypeID.Market)
			{
				MetricsManagerScript.Trigger(Metrics.Event.OP_MARKET_BOUGHT);
			}
			else if (mBuildingInfo.buildingTypeID == BuildingTypeID.smoker)
			{
				MetricsManagerScript.Trigger(Metrics.Event.OP_SMOKER_BOUGHT);
			}

			if (mOwner.mEffectsSprite != null)
			{
				// The earlier effect sprite is freed before it is replaced, so only one is held at
				// a time.
				mOwner.mEffectsSprite.FreeSprite();
			}

			// Effect
			if (mBuildingInfo.buildingTypeID == BuildingTypeID.smoker)
			{
				mOwner.mEffectsSprite = SpriteSet.InstanciateAnimatedSprite("add_meat", false);
				mOwner.mEffectsSpriteAnimName = "_default";
			}
			else
			{
				mOwner.mEffectsSprite = SpriteSet.InstanciateAnimatedSprite("construction_complete", false);
				mOwner.mEffectsSpriteAnimName = "particles";
			}

			mOwner.mEffectsSprite.hidden = true;
			mOwner.SetSpriteCenterPosition(ref mOwner.mEffectsSprite);

			if (mOwner.mConstructingSprite != null)
			{
				// The Z is taken from the construction sprite before that sprite is promoted and
				// nulled further down, so this step must come first.
				mOwner.mEffectsSprite.SetZ(mOwner.mConstructingSprite.GetZ() - 1.0f);
			}

			// Payload is applied without a null check, so it must be set before this runs; it is
			// cleared so that it is applied only once.
			mOwner.Payload.Apply();
			mOwner.Payload = null;

			mOwner.SetBuildingUpgradeLevel();

			if (mOwner.mSmoke != null)
			{
				mOwner.mSmoke.PlayAnim("outro", false);
				mOwner.mSmoke.SetAnimCompleteDelegate(mOwner.OutroFinished);
			}

			if (!mBuildingInfo.IsEgg)
			{
				mOwner.mCurrentSprite.FreeSprite();
				mOwner.mCurrentSprite = mOwner.mConstructingSprite;
				mOwner.mCurrentSprite.SetDrawLayer(0);
				mOwner.SetSpriteCenterPosition(ref mOwner.mCurrentSprite);
				mOwner.mCurrentSprite.SetColor(new Color(0, 0, 0, 1.0f));
				mOwner.mConstructingSprite = null;
				mOwner.mCurrentSprite.hidden = false;
			}
		}
		#endregion
	}
}
