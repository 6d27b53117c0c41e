/*
 * Holds one account identifier and converts it to a raw pointer inside a sequential, 8-byte packed
 * struct stamped with the latest API version. Dispose passes that pointer to Helper.Dispose.
 */
using System;
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.UI
{
	public struct ShowFriendsOptions
	{
		public EpicAccountId LocalUserId { readonly get; set; }
	}

	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	internal struct ShowFriendsOptionsInternal : ISettable<ShowFriendsOptions>, IDisposable
	{
		private int m_ApiVersion;
		private IntPtr m_LocalUserId;
		
		public void Set(ref ShowFriendsOptions other)
		{
			m_ApiVersion = UIInterface.ShowfriendsApiLatest;
			Helper.Set(other.LocalUserId, ref m_LocalUserId);
		}

		public void Dispose()
		{
			Helper.Dispose(ref m_LocalUserId);
		}
	}
}
