/*
 * Builds a versioned, sequentially laid out struct for rejecting an invite. Set copies both
 * account ids from RejectInviteOptions into pointers through Helper, and Dispose hands both
 * pointers back to Helper.
 */
namespace Epic.OnlineServices.Friends
{
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 8)]
	internal struct RejectInviteOptionsInternal : ISettable<RejectInviteOptions>, System.IDisposable
	{
		private int m_ApiVersion;

		private System.IntPtr m_LocalUserId;

		private System.IntPtr m_TargetUserId;

		public void Set(ref RejectInviteOptions other)
		{
			m_ApiVersion = 1;
			Helper.Set(other.LocalUserId, ref m_LocalUserId);
			Helper.Set(other.TargetUserId, ref m_TargetUserId);
		}

		public void Dispose()
		{
			// Dispose releases each pointer field that Set wrote, so a new field added to Set
			// needs a matching line here.
			Helper.Dispose(ref m_LocalUserId);
			Helper.Dispose(ref m_TargetUserId);
		}
	}
}
