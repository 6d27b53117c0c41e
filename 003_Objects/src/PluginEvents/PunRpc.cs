using System;

namespace PluginEvents
{
    public enum PunEvent : byte
	{
		[Obsolete("Used in PUN 1.0")]
		SetMasterClient = 208,

		[Obsolete("Used in PUN 1.0")]
		VacantViewIds = 211,
		//PUN Events
		Rpc = 200,
		/// <summary>
		/// Implicit values count on from Rpc: UnreliableRead is 201 through DestroyPlayer at 207,
		/// just below the obsolete 208.
		/// </summary>
		UnreliableRead,
		Instantiate,
		CloseConnection,
		Destroy,
		RemoveCachedRPCs,
		ReliableRead,
		DestroyPlayer,
		OwnershipRequest = 209,

		OwnershipTransfer,
		OwnershipUpdate = 212,

		Recall = 214,
		Debugger = 217,
		/// <summary>
		/// AntiCheat is 218 and Admin is 219.
		/// </summary>
		AntiCheat,
		Admin
	}

	public enum PunRpc : byte
	{
		// Token: 0x040031A5 RID: 12709
		CantHearYou,
		// Token: 0x040031A6 RID: 12710
		ChangeColour,
		// Token: 0x040031A7 RID: 12711
		ChangeCurrentRoom,
		// Token: 0x040031A8 RID: 12712
		ClickRpc,
		// Token: 0x040031A9 RID: 12713
		DestroyRpc,
		// Token: 0x040031AA RID: 12714
		DestroySpaceship,
		// Token: 0x040031AB RID: 12715
		Fire,
		// Token: 0x040031AC RID: 12716
		Flip,
		// Token: 0x040031AD RID: 12717
		HeresWhy,
		// Token: 0x040031AE RID: 12718
		RespawnSpaceship,
		// Token: 0x040031AF RID: 12719
		ChangeDimension
	}
}
