/*
 * Digs up a treasure. EnterState looks up the owner's TreasureFunctionnality, sets the dig
 * duration and loops the closed idle animation. Once the digging timer reaches the duration,
 * UpdateState plays the opening animation and registers TreasureOpened, which switches to Idle
 * when the animation completes. ExitState then grants the treasure's food and stone, shows a
 * localized message, fires achievement and objective events and moves the treasure to its next
 * harvest. Only the digging timer is saved.
 */
using common.serialization;
using System.Text;
using UnityEngine;

public partial class Building
{
	public class DigTreasureUpgradeState : BaseBuildingState
	{
		private float mActionDuration;
		private Timer mDiggingTimer = new Timer();

		private TreasureFunctionnality mTreasureFunctionnality;

		public DigTreasureUpgradeState(Building Owner) : base(Owner)
		{
			mBuildingStateID = BuildingStateID.Upgrade_DigTreasure;
			mBuildingStateFamilyID = BuildingStateFamilyID.Upgrade;
		}

		// in: (-^)
		public override string Serialize()
		{
			const char MainSep = '@';
			StringBuilder builder = new StringBuilder(256); // Size is arbitrary
			builder.Append(base.Serialize());
			builder.Append(MainSep);
			builder.Append(mDiggingTimer.Serialize());
			return builder.ToString();
		}

		// in: base($) @ mDiggingTimer
		protected override void RestoreValues(string saved)
		{
			const char MainSep = '@';
			base.RestoreValues(saved);
			string[] parameters = saved.Split(MainSep);
			mDiggingTimer.Deserialize(parameters[2]);
		}

		public override float GetProgress()
		{
			// Before EnterState sets the duration it is 0, so progress reads 0 instead of dividing
			// by zero.
			if (mActionDuration != 0.0f)
			{
				return Mathf.Clamp01(mDiggingTimer.getTime() / mActionDuration);
			}
			else
			{
				return 0.0f;
			}
		}

		public override void EnterState()
		{
			base.EnterState();

		    // This may leave the field null, in which case ExitState grants nothing.
		    BaseFunctionnality.GetThisFunctionnality<TreasureFunctionnality>(mOwner.BuildingFunctionnality, out mTreasureFunctionnality);

			mActionDuration = mOwner.GetBuildingInfo().TimeToBuildInSeconds * CharacterManager.Instance().GetCharacterTypeSpeedup();
			if (!mDiggingTimer.IsTimerRunning())
			{
				mDiggingTimer.startTime();
			}

			mOwner.mCurrentSprite.PlayAnim("idleclosed_bottom", true);
		}

		public override void ExitState()
		{
			base.ExitState();

			if (mTreasureFunctionnality != null)
			{
			    // The first argument is the food amount, and it is read back as payload.Gold.
			    IncomePayload payload = new IncomePayload(mTreasureFunctionnality.TreasureFood, mTreasureFunctionnality.TreasureStone);
                payload.Apply();
                mOwner.FoodChanged(payload.Gold,false);
                mOwner.StoneChanged(payload.Stones);

			    AchievementManager.Instance().EventOnTreasureOpened(mOwner);

				string localizedSentence = string.Empty;
                // The message and sound follow food when it is positive and stone otherwise: food
                // 50 fills the gold text's %% with 50, while food 0 and stone 20 use the stone
                // text with 20.
                if (mTreasureFunctionnality.TreasureFood > 0)
                {
				    localizedSentence = LocalizationManager.GetLocalizedText("TREASURE_GOLD").str;
					localizedSentence = localizedSentence.Replace("%%", mTreasureFunctionnality.TreasureFood.ToString());
					AudioManager.PlaySFX("018_money_gained");
                }
				else
				{
				    localizedSentence = LocalizationManager.GetLocalizedText("TREASURE_STONE").str;
					localizedSentence = localizedSentence.Replace("%%", mTreasureFunctionnality.TreasureStone.ToString());
					AudioManager.PlaySFX("019_stone_gained");
				}
				
				// Any pending owner payload is applied as well, then cleared.
				if (mOwner.Payload != null)
				{
					mOwner.Payload.Apply();
				}
				mOwner.Payload = null;
				mOwner.mOverrideBuildingInfoText = localizedSentence;

			    mTreasureFunctionnality.NextHarvest();
			    mTreasureFunctionnality = null;
                ObjectiveEventManager.Instance().OnEventTreasurePlantFound();
			}
		}

		public override void UpdateState()
		{
			mDiggingTimer.Update();
			if (mDiggingTimer.getTime() >= mActionDuration)
			{
				// This branch runs every frame once the time is reached; the sound is skipped
				// while the opening animation already plays, so it is heard once.
				if (!mOwner.mCurrentSprite.IsAnimPlaying("opening_bottom"))
				{
					AudioManager.PlaySFX("037_treasure_open");
				}
				mOwner.mCurrentSprite.PlayAnim("opening_bottom", false);
				mOwner.mCurrentSprite.SetAnimCompleteDelegate(TreasureOpened);
			}
		}

		public void TreasureOpened()
		{
			// The delegate is cleared first so that it fires only once before the state switch.
			mOwner.mCurrentSprite.SetAnimCompleteDelegate(null);
			BuildingStateMachine.SwitchState(BuildingStateFamilyID.Idle, mOwner);
		}
	}
}
