/*
 * Harvests an egg and turns the plot back into a build site. UpdateState starts the harvest timer
 * on first use and then steps through internal phases by elapsed time: Harvesting until one second
 * before the end, FadeToNest for the next half second, then FadeToBuildingSite for the last half
 * second. Each phase is set up once by InitNewInternalState, and afterwards the state switches to
 * Idle_BuildSite. ExitState reads the egg's current harvest from EggFunctionnality and either
 * spruces up the characters and the big cavern or grants food or stone. It then installs the
 * build-site info and sprite and reports the egg type to the objectives.
 */
using common.serialization;
using System.Text;
using UnityEngine;

public partial class Building
{
	public class EggHarvestState : BaseBuildingState
	{
		#region Local enumerations
		private enum HarvestingInternalState
		{
			None,
			Harvesting,
			FadeToNest,
			FadeToBuildingSite,
		};
		#endregion

		#region Parameters
		/// <summary>
		/// Starts at None, so the first UpdateState always runs the init for its phase.
		/// </summary>
		HarvestingInternalState mCurrentInternalState;
		float mHarvestDuration;
		Timer mHarvestTimer = new Timer();
		EggFunctionnality mEggFunctionnality;
		#endregion

		#region Constructors
		public EggHarvestState(Building Owner) : base(Owner)
		{
			mBuildingStateID = BuildingStateID.HarvestEgg;
		}
		#endregion

		// in: (-^)
		public override string Serialize()
		{
			const char MainSep = '@';
			StringBuilder builder = new StringBuilder(256);
			builder.Append(base.Serialize());
			builder.Append(MainSep);
			builder.Append(mHarvestTimer.Serialize());
			return builder.ToString();
		}

		// in: base($) @ mHarvestTimer($)
		protected override void RestoreValues(string saved)
		{
			const char MainSep = '@';
			base.RestoreValues(saved);
			string[] parameters = saved.Split(MainSep);
			mHarvestTimer.Deserialize(parameters[2]);
		}

		public override float GetProgress()
		{
			if (mHarvestDuration > 0.0f)
			{
				return Mathf.Clamp01(mHarvestTimer.getTime() / mHarvestDuration);
			}
			else
			{
				// -1 signals that no duration is set yet, for example before EnterState.
				return -1.0f;
			}
		}

		#region override
		public override void EnterState()
		{
			base.EnterState();

			// Init Data
			BaseFunctionnality.GetThisFunctionnality<EggFunctionnality>(mOwner.BuildingFunctionnality, out mEggFunctionnality);

			// Collect time, not build time, is used here, scaled by the character speedup.
			mHarvestDuration = mOwner.GetBuildingInfo().TimeToCollectInSeconds * CharacterManager.Instance().GetCharacterTypeSpeedup();

			// Only the previous state decides the achievement: mature gives a harvest, growth or
			// start-up gives a too-early harvest, and any other state gives none.
			if (mTransitionData.myTransitionFrom == BuildingStateID.Wait_Egg_Mature)
			{
				AchievementManager.Instance().EventOnEggHarvested();
			}
			else if (mTransitionData.myTransitionFrom == BuildingStateID.Wait_Egg_Growth || mTransitionData.myTransitionFrom == BuildingStateID.Idle_Egg_StartUp)
			{
				AchievementManager.Instance().EventOnEggHarvestedTooEarly();
			}

			// FX
			// Smoke
			mOwner.StartSmoke(mOwner.GetCenterPositionWithOffset2() - new Vector2(0.0f, 10.0f));
		}

		public override void ExitState()
		{
			base.ExitState();

			// Reward time !
			ResourceType harvestType = ResourceType.None;
			int harvestAmount = 0;
			// mEggFunctionnality is used without a null check, so the owner must have one.
			mEggFunctionnality.GetCurrentHarvest(out harvestType, out harvestAmount);

			// mLastValidEggState is never initialized or equal to its default value, i.e. It was never okay to harvest
			if (mEggFunctionnality.LastValidEggState == BuildingStateID.Idle_Egg_StartUp)
			{
				AudioManager.PlaySFX("045_egg_empty");
				ResourceAddedFeedback.CreateFeedback(mOwner.GetCenterPositionWithOffset2(), "icon_egg_nothing", string.Empty);
			}

			if (harvestType == ResourceType.SpruceFirstSet)
			{
				SpruceUp(SpruceType.SpruceType_FirstSet);
			}
			else if (harvestType == ResourceType.SpruceSecondSet)
			{
				SpruceUp(SpruceType.SpruceType_SecondSet);
			}
			else
			{
				// Every harvest type other than the two spruce sets and Food, None included, takes
				// the stone branch.
				if (harvestType == ResourceType.Food)
				{
					mOwner.FoodChanged(harvestAmount, false);
					mOwner.Payload = new IncomePayload(harvestAmount, 0);
				}
				else
				{
					mOwner.StoneChanged(harvestAmount);
					mOwner.Payload = new IncomePayload(0, harvestAmount);
				}
				mOwner.Payload.Apply();
				mOwner.Payload = null;
			}

			// Visual feedback to show egg deactivating
			if (mOwner.mConstructingSprite != null)
			{
				mOwner.mConstructingSprite.FreeSprite();
				mOwner.mConstructingSprite = null;
			}

			// The plot becomes a build site here whatever the harvest was.
			BuildingInfo buildSiteInfo = BuildingsInfoLoader.GetBuildingInfo(BuildingTypeID.BuildSite);
			mOwner.ChangeBuildingInfos(buildSiteInfo);
			mOwner.InstanciateCurrentSprite(buildSiteInfo);

			mOwner.StopSmoke();

			ObjectiveEventManager objectiveManager = ObjectiveEventManager.Instance();
			switch (mEggFunctionnality.EggType)
			{
				case EggType.FoodEgg:
					objectiveManager.OnEventFoodEggProduced();
					break;
				case EggType.FastUnknownEgg:
					objectiveManager.OnEventFastEggProduced();
					break;
				case EggType.SlowUnknownEgg:
					objectiveManager.OnEventSlowEggProduced();
					break;
				case EggType.StoneEgg:
					objectiveManager.OnEventStoneEggProduced();
					break;
				default:
					break;
			}
		}

		public override void UpdateState()
		{
			// The timer starts here instead of in EnterState; a restored timer that is already
			// running keeps its time.
			if (!mHarvestTimer.IsTimerRunning())
			{
				mHarvestTimer.startTime();
			}

			mHarvestTimer.Update();

			// Phases for a 10 s duration: Harvesting below 9 s, FadeToNest from 9 to 9.5 s,
			// FadeToBuildingSite from 9.5 to 10 s, and the switch once past 10 s. At exactly 10 s
			// nothing happens that frame.
			if (mHarvestTimer.getTime() < mHarvestDuration - 1)
			{
				if (mCurrentInternalState != HarvestingInternalState.Harvesting)
				{
					InitNewInternalState(HarvestingInternalState.Harvesting);
				}
				// Nothing to do here
			}
			else if (mHarvestTimer.getTime() < mHarvestDuration - 0.5f)
			{
				if (mCurrentInternalState != HarvestingInternalState.FadeToNest)
				{
					InitNewInternalState(HarvestingInternalState.FadeToNest);
				}
				// Factor rises from 0 to 1 across the half second: at 9.25 s of a 10 s duration it
				// is 0.5, so the nest shows at alpha 0.5 over the egg.
				float Factor = Mathf.Clamp01((mHarvestTimer.getTime() - (mHarvestDuration - 1.0f)) / 0.5f);
				mOwner.mConstructingSprite.SetColor(new Color(0, 0, 0, Factor));
				mOwner.mCurrentSprite.SetColor(new Color(0, 0, 0, 1.0f - Factor));
			}
			else if (mHarvestTimer.getTime() < mHarvestDuration)
			{
				if (mCurrentInternalState != HarvestingInternalState.FadeToBuildingSite)
				{
					InitNewInternalState(HarvestingInternalState.FadeToBuildingSite);
				}
				// The same ramp over the final half second fades the build site in over the nest.
				float Factor = Mathf.Clamp01((mHarvestTimer.getTime() - (mHarvestDuration - 0.5f)) / 0.5f);
				mOwner.mConstructingSprite.SetColor(new Color(0, 0, 0, Factor));
				mOwner.mCurrentSprite.SetColor(new Color(0, 0, 0, 1.0f - Factor));
			}
			else if (mHarvestTimer.getTime() > mHarvestDuration)
			{
				BuildingStateMachine.SwitchState(BuildingStateID.Idle_BuildSite, mOwner);
			}
		}
		#endregion

		#region tools
		private void InitNewInternalState(HarvestingInternalState NewState)
		{
			switch (NewState)
			{
				case HarvestingInternalState.Harvesting:
					// No init if this state is the first one because the initialisation done when entering building phase was to create the egg and show it
					break;
				// The nest is created as a transparent construction sprite on layer 1 so that it
				// can fade in over the egg.
				case HarvestingInternalState.FadeToNest:
					if (mOwner.mConstructingSprite != null)
					{
						mOwner.mConstructingSprite.FreeSprite();
					}
					mOwner.mConstructingSprite = SpriteSet.InstanciateSprite("nest", true);
					mOwner.mConstructingSprite.SetDrawLayer(1);
					mOwner.mConstructingSprite.SetColor(new Color(0, 0, 0, 0.0f));
					mOwner.SetSpriteCenterPosition(ref mOwner.mConstructingSprite);
					break;
				// The build site becomes the construction sprite, and a fresh opaque nest on layer
				// 0 replaces the egg, so the fade runs from nest to build site.
				case HarvestingInternalState.FadeToBuildingSite:
					mOwner.InstantiateConstructingSprite(false, BuildingsInfoLoader.GetBuildingInfo(BuildingTypeID.BuildSite));
					if (mOwner.mCurrentSprite != null)
					{
						mOwner.mCurrentSprite.FreeSprite();
					}
					mOwner.mCurrentSprite = SpriteSet.InstanciateSprite("nest", true);
					mOwner.SetSpriteCenterPosition(ref mOwner.mCurrentSprite);
					mOwner.mCurrentSprite.SetDrawLayer(0);
					mOwner.mCurrentSprite.SetColor(new Color(0, 0, 0, 1.0f));
					break;
			}

			// The new phase is recorded last, so each phase is initialized only once per change.
			mCurrentInternalState = NewState;
		}

		private void SpruceUp(SpruceType spruceType)
		{
			// All characters are spruced for any type; the cavern transition, trigger, sound and
			// icon come only with the two known sets.
			CharacterManager.Instance().SpruceAllCharacters(spruceType);

			Building bigCavern = BuildingManager.GetBigCavern();
			if (spruceType == SpruceType.SpruceType_SecondSet)
			{
				bigCavern.StartTransition("bigcavern_SecondSet", 0.5f);
				ScenarioManager.SendTrigger(new ScenarioManager.ScenarioTrigger.BuildingActionDone(bigCavern));
				AudioManager.PlaySFX("082_mount_2_completed");
				ResourceAddedFeedback.CreateFeedback(mOwner.GetCenterPositionWithOffset2(), "top_icon_triceratops", string.Empty);
			}
			else if (spruceType == SpruceType.SpruceType_FirstSet)
			{
				bigCavern.StartTransition("bigcavern_FirstSet", 0.5f);
				ScenarioManager.SendTrigger(new ScenarioManager.ScenarioTrigger.BuildingActionDone(bigCavern));
				AudioManager.PlaySFX("075_mount_1_completed");
				ResourceAddedFeedback.CreateFeedback(mOwner.GetCenterPositionWithOffset2(), "top_icon_brown_mamoth", string.Empty);
			}
		}
		#endregion
	}
}
