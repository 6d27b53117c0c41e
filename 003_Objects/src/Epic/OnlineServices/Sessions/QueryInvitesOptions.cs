/*
 * Managed input for a query-invites call, holding only the local user id at offset 0.
 */
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.Sessions
{
	[StructLayout(LayoutKind.Explicit, Pack = 8)]
	public struct QueryInvitesOptions
	{
		[FieldOffset(0)]
		private ProductUserId m_LocalUserId;

		public ProductUserId LocalUserId
		{
			get
			{
				return m_LocalUserId;
			}

			set
			{
				m_LocalUserId = value;
			}
		}
	}
}
