/*
 * Native-layout mirror of GetFriendsCountOptions. Set writes the version and the local user
 * pointer, and Dispose releases that pointer through Helper.
 */
using System;
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.Friends
{
	[StructLayout(LayoutKind.Explicit, Pack = 8)]
	internal struct GetFriendsCountOptionsInternal : ISettable<GetFriendsCountOptions>, IDisposable
	{
		[FieldOffset(0)]
		private int m_ApiVersion;

		/// <summary>
		/// Offset 8 leaves four padding bytes after the int, so the pointer starts on an 8-byte
		/// boundary.
		/// </summary>
		[FieldOffset(8)]
		private IntPtr m_LocalUserId;

		public void Set(ref GetFriendsCountOptions other)
		{
			m_ApiVersion = 1;
			Helper.Set(other.LocalUserId, ref m_LocalUserId);
		}

		public void Dispose()
		{
			Helper.Dispose(ref m_LocalUserId);
		}
	}
}
