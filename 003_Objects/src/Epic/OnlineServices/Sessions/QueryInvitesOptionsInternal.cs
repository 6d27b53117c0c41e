/*
 * Native form of the query-invites input: Set stamps the latest API version and marshals the user
 * id into a pointer, and Dispose releases that pointer, so each Set should be paired with Dispose.
 */
using System;
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.Sessions
{
	[StructLayout(LayoutKind.Explicit, Pack = 8)]
	internal struct QueryInvitesOptionsInternal : ISettable<QueryInvitesOptions>, IDisposable
	{
		[FieldOffset(0)]
		private int m_ApiVersion;

		[FieldOffset(8)]
		private IntPtr m_LocalUserId;

		public void Set(ref QueryInvitesOptions other)
		{
			m_ApiVersion = SessionsInterface.QueryinvitesApiLatest;
			Helper.Set(other.LocalUserId, ref m_LocalUserId);
		}
		
		public void Dispose()
		{
			Helper.Dispose(ref m_LocalUserId);
		}
	}
}
