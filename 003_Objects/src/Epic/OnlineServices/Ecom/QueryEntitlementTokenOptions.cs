/*
 * Input for an entitlement-token query: the local user's account ID and an array of entitlement
 * names, each stored in an 8-byte slot at an explicit offset.
 */
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.Ecom
{
	[StructLayout(LayoutKind.Explicit, Pack = 8)]
	public struct QueryEntitlementTokenOptions
	{
		[FieldOffset(0)]
		private EpicAccountId m_LocalUserId;
		[FieldOffset(8)]
		private Utf8String[] m_EntitlementNames;

		public EpicAccountId LocalUserId
		{
			readonly get
			{
				return m_LocalUserId;
			}

			set
			{
				m_LocalUserId = value;
			}
		}

		public Utf8String[] EntitlementNames
		{
			readonly get
			{
				return m_EntitlementNames;
			}

			set
			{
				m_EntitlementNames = value;
			}
		}
	}
}
