public partial class Building
{
	public partial class ObstacleDestroyState
	{
		/// <summary>
		/// Once the removal has taken its time the building goes idle, which ends this state.
		/// </summary>
		public override void UpdateState()
		{
			mDestroyTimer.Update();
			if (mDestroyTimer.getTime() > mActionDuration)
			{
				BuildingStateMachine.SwitchState(BuildingStateFamilyID.Idle, mOwner);
			}
		}
	}
}
