/*
 * Converts the public friends exclusive-input query options into a native layout. Set records the
 * latest API version and converts the account ID into a pointer; Dispose releases that pointer.
 */
namespace Epic.OnlineServices.UI
{
	using System;
	using System.Runtime.InteropServices;

	/// <summary>
	/// Explicit offsets put the version at byte 0 and the pointer at byte 8, leaving padding after
	/// the 4-byte int.
	/// </summary>
	[StructLayout(LayoutKind.Explicit, Pack = 8)]
	internal struct GetFriendsExclusiveInputOptionsInternal : ISettable<GetFriendsExclusiveInputOptions>, IDisposable
	{
		[FieldOffset(0)]
		private int m_ApiVersion;
		[FieldOffset(8)]
		private IntPtr m_LocalUserId;

		public void Set(ref GetFriendsExclusiveInputOptions other)
		{
			m_ApiVersion = UIInterface.GetfriendsexclusiveinputApiLatest;
			Helper.Set(other.LocalUserId, ref m_LocalUserId);
		}

		public void Dispose()
		{
			Helper.Dispose(ref m_LocalUserId);
		}
	}
}
