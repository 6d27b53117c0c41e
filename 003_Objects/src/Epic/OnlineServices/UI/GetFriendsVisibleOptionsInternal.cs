/*
 * Converts the public friends-visible query options into a native layout. Set records the latest
 * API version and the account pointer; Dispose releases that pointer.
 */
namespace Epic.OnlineServices.UI
{
	using System;
	using System.Runtime.InteropServices;

	/// <summary>
	/// The int sits at offset 0 and the pointer at offset 8, so there are 4 padding bytes between
	/// them.
	/// </summary>
	[StructLayout(LayoutKind.Explicit, Pack = 8)]
	internal struct GetFriendsVisibleOptionsInternal : ISettable<GetFriendsVisibleOptions>, IDisposable
	{
		[FieldOffset(0)]
		private int m_ApiVersion;
		[FieldOffset(8)]
		private IntPtr m_LocalUserId;

		public void Set(ref GetFriendsVisibleOptions other)
		{
			m_ApiVersion = UIInterface.GetfriendsvisibleApiLatest;
			Helper.Set(other.LocalUserId, ref m_LocalUserId);
		}

		public void Dispose()
		{
			Helper.Dispose(ref m_LocalUserId);
		}
	}
}
