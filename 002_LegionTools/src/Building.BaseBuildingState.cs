using System.Globalization;
using System.Text;
using UnityEngine;

public partial class Building
{
	/// <summary>
	/// A state of a building: entered with its transition data, updated each frame, then exited when
	/// the building switches to its next state. Its save string is the state id and the transition
	/// data joined by '@'; each state adds its own parts after them.
	/// </summary>
	public abstract class BaseBuildingState
	{
		protected Building mOwner;
		protected BuildingStateID mBuildingStateID;
		protected BuildingStateFamilyID mBuildingStateFamilyID;
		protected internal BaseTransitionData mTransitionData;

		protected BaseBuildingState(Building owner)
		{
			mOwner = owner;
		}

		public BuildingStateID GetBuildingStateID()
		{
			return mBuildingStateID;
		}

		/// <summary>
		/// A state read back from what Serialize wrote, to be entered.
		/// </summary>
		public static BaseBuildingState Restore(Building owner, string saved)
		{
			BaseBuildingState state = BuildingStateMachine.CreateState((BuildingStateID)int.Parse(saved.Split('@')[0], CultureInfo.InvariantCulture), owner);
			state.RestoreValues(saved);
			return state;
		}

		// out: id @ mTransitionData
		public virtual string Serialize()
		{
			const char MainSep = '@';
			StringBuilder builder = new StringBuilder(64);
			builder.Append(((int)mBuildingStateID).ToString(CultureInfo.InvariantCulture));
			builder.Append(MainSep);
			builder.Append(mTransitionData.Serialize());
			return builder.ToString();
		}

		// in: id @ mTransitionData
		protected virtual void RestoreValues(string saved)
		{
			mTransitionData = (BaseTransitionData)BaseTransitionData.Deserialize(saved.Split('@')[1]);
		}

		/// <summary>
		/// From 0 to 1 as the state goes on; -1 when it has none.
		/// </summary>
		public virtual float GetProgress()
		{
			return -1.0f;
		}

		/// <summary>
		/// The building this state leads to, if any.
		/// </summary>
		public virtual BuildingInfo GetPendingBuildingInfo()
		{
			return null;
		}

		/// <summary>
		/// From 0 to 1 through a house's rent cycle; -1 when there is none.
		/// </summary>
		public virtual float GetRentProgress()
		{
			return -1.0f;
		}

		public virtual void EnterState()
		{
		}

		public virtual void ExitState()
		{
		}

		public virtual void UpdateState()
		{
		}
	}
}
