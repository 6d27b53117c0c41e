/*
 * Set fills this sequential, 8-byte-packed struct from QueryFriendsOptions and turns the local
 * user id into a pointer through Helper. Dispose hands that pointer back to Helper.
 */
namespace Epic.OnlineServices.Friends
{
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 8)]
	internal struct QueryFriendsOptionsInternal : ISettable<QueryFriendsOptions>, System.IDisposable
	{
		private int m_ApiVersion;

		private System.IntPtr m_LocalUserId;

		public void Set(ref QueryFriendsOptions other)
		{
			// Set writes version 1 on every call, whatever the options hold.
			m_ApiVersion = 1;
			Helper.Set(other.LocalUserId, ref m_LocalUserId);
		}

		public void Dispose()
		{
			Helper.Dispose(ref m_LocalUserId);
		}
	}
}
