using System.Collections.Generic;

namespace PlayerLegacyArcade
{
	/// <summary>The equipment redeemed with codes: their ids (free offers of these may be taken).</summary>
	public static class EquipmentInventory
	{
		public static readonly List<string> CodedEquipmentIDList = new List<string>();
	}
}
