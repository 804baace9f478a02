/*
 * Obstacle demolition for nomads: it adds a looping sound for the whole duration and, on exit, a
 * completion sound plus achievement and objective events.
 */
using UnityEngine;

public partial class Building
{
	public class NomadDestroyState : ObstacleDestroyState
	{
		#region Parameters
		private AudioSource mTraderAudio;
		#endregion

		#region Constructors
		public NomadDestroyState(Building Owner) : base(Owner)
		{
			mBuildingStateID = BuildingStateID.Destroy_Nomad;
			mBuildingStateFamilyID = BuildingStateFamilyID.Destroy;
		}
		#endregion

		#region override
		public override void EnterState()
		{
			// Because the owner is a nomad, the base state applies no character speedup to the
			// duration.
			base.EnterState();
			mTraderAudio = AudioManager.PlayLoopingSFX("047_plant_feed");
		}

		public override void ExitState()
		{
			base.ExitState();
			// The base exit runs first; the loop is then faded out and its reference dropped.
			AudioManager.FadeOutAndDestroyLoopingSFX(mTraderAudio, 0.1f);
			AudioManager.PlaySFX("048_plant_feed_done");
			mTraderAudio = null;
			AchievementManager.Instance().EventOnNomadPayed(mOwner);
			ObjectiveEventManager.Instance().OnEventCarnivorousPlantFed();
		}
		#endregion
	}
}
