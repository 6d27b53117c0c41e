/*
 * Converts public hide-friends options into a native layout. Set records the latest API version
 * and the account pointer; Dispose releases that pointer, so call it after the native call
 * returns.
 */
namespace Epic.OnlineServices.UI
{
	using System;
	using System.Runtime.InteropServices;

	/// <summary>
	/// The version is at offset 0 and the pointer is at offset 8, with padding between them.
	/// </summary>
	[StructLayout(LayoutKind.Explicit, Pack = 8)]
	internal struct HideFriendsOptionsInternal : ISettable<HideFriendsOptions>, IDisposable
	{
		[FieldOffset(0)]
		private int m_ApiVersion;
		[FieldOffset(8)]
		private IntPtr m_LocalUserId;

		public void Set(ref HideFriendsOptions other)
		{
			m_ApiVersion = UIInterface.HidefriendsApiLatest;
			Helper.Set(other.LocalUserId, ref m_LocalUserId);
		}

		public void Dispose()
		{
			Helper.Dispose(ref m_LocalUserId);
		}
	}
}
