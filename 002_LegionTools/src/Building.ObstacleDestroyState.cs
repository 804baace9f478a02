/*
 * Removes an obstacle from the map. EnterState starts the destroy timer unless a restored one is
 * running, shows the construction sprite opaque in place of the hidden current one, and sets the
 * duration. ExitState unselects the building, applies the pending payload, sends removal triggers
 * and promotes the construction sprite, which is left hidden and transparent. The timer and the
 * duration are protected, so subclasses share them; only the timer is saved.
 */
using common.serialization;
using System.Text;
using UnityEngine;

public partial class Building
{
	public partial class ObstacleDestroyState : BaseBuildingState
	{
		#region Parameters
		protected float mActionDuration;
		protected Timer mDestroyTimer = new Timer();
		#endregion

		#region Constructors
		public ObstacleDestroyState(Building Owner) : base(Owner)
		{
			mBuildingStateID = BuildingStateID.Destroy_Obstacle;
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
			builder.Append(mDestroyTimer.Serialize());

			return builder.ToString();
		}

		// in: base($) @ mDestroyTimer($)
		protected override void RestoreValues(string saved)
		{
			const char MainSep = '@';
			base.RestoreValues(saved);
			string[] parameters = saved.Split(MainSep);
			mDestroyTimer.Deserialize(parameters[2]);
		}

		public override float GetProgress()
		{
			return Mathf.Clamp01(mDestroyTimer.getTime() / mActionDuration);
		}

		#region override
		public override void EnterState()
		{
			base.EnterState();
			if (!mDestroyTimer.IsTimerRunning())
			{
				mDestroyTimer.startTime();
			}
			mOwner.InstantiateConstructingSprite(mOwner.mBuildingInfo.IsRockObstacle, mOwner.mBuildingInfo);
			mOwner.mCurrentSprite.hidden = true;
			mOwner.mConstructingSprite.SetColor(new Color(0, 0, 0, 1.0f));

			// Example: 40 s with a speedup of 0.5 gives 20 s, while a nomad keeps 40 s.
			mActionDuration = mOwner.GetBuildingInfo().TimeToBuildInSeconds;
			if (!mOwner.mBuildingInfo.IsNomad)
			{
				mActionDuration *= CharacterManager.Instance().GetCharacterTypeSpeedup();
			}
		}

		public override void ExitState()
		{
			base.ExitState();

			if (mOwner.IsSelected())
			{
				mOwner.UnSelect();
			}

			mOwner.Payload.Apply();
			mOwner.Payload = null;

			// This reads the current sprite's name, so it must run before that sprite is freed
			// below.
			ScenarioManager.SendTrigger(new ScenarioManager.ScenarioTrigger.ObstacleRemoved(mOwner.mCurrentSprite.Name));
			if (mOwner.mBuildingInfo.IsRockObstacle)
			{
				ObjectiveEventManager.Instance().OnEventRockDemolished();
				AchievementManager.Instance().EventOnRockDestroyed();
			}

			mOwner.StopSmoke();
			
			mOwner.mCurrentSprite.FreeSprite();
			mOwner.mCurrentSprite = mOwner.mConstructingSprite;
			mOwner.mCurrentSprite.SetDrawLayer(0);
			mOwner.mConstructingSprite = null;
			// Unlike the default destroy state, the promoted sprite is left hidden and fully
			// transparent.
			mOwner.mCurrentSprite.hidden = true;
			mOwner.mCurrentSprite.SetColor(new Color(0, 0, 0, 0.0f));
		}
		#endregion
	}
}
