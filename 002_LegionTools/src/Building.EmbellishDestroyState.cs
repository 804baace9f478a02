/*
 * Demolishes an embellishment: it runs the default demolition and, when the owner has an
 * EmbellishFunctionnality, keeps that functionality's sprites in step with this state.
 */
using common.serialization;
using UnityEngine;

public partial class Building
{
	public class EmbellishDestroyState : DefaultDestroyState
	{
		private EmbellishFunctionnality mEmbellishFunctionnality;

		public EmbellishDestroyState(Building Owner)
			: base(Owner)
		{
			mBuildingStateID = BuildingStateID.Destroy_Embellish;
			mBuildingStateFamilyID = BuildingStateFamilyID.Destroy;
		}

		public override void EnterState()
		{
			base.EnterState();
			if (BaseFunctionnality.GetThisFunctionnality<EmbellishFunctionnality>(mOwner.BuildingFunctionnality, out mEmbellishFunctionnality))
			{
				mEmbellishFunctionnality.InitSpritesCorrespondingWithState(mBuildingStateID);
			}

		}

		public override void UpdateState()
		{
			if (mEmbellishFunctionnality != null)
			{
				// The sprites update before base.UpdateState, which can finish the demolition and
				// switch state.
				mEmbellishFunctionnality.UpdateSpritesCorrespondingWithState();
			}
			base.UpdateState();
		}
	}
}
