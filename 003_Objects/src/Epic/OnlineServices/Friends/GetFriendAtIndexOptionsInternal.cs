/*
 * Native-layout mirror of GetFriendAtIndexOptions. Set fills it from the managed struct, and
 * Dispose releases the user-id pointer that Set stored.
 */
using System;
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.Friends
{
	[StructLayout(LayoutKind.Explicit, Pack = 8)]
	internal struct GetFriendAtIndexOptionsInternal : ISettable<GetFriendAtIndexOptions>, IDisposable
	{
		[FieldOffset(0)]
		private int m_ApiVersion;

		/// <summary>
		/// Placing this at offset 8 rather than 4 keeps the pointer 8-byte aligned after the 4-byte
		/// version field.
		/// </summary>
		[FieldOffset(8)]
		private IntPtr m_LocalUserId;

		[FieldOffset(16)]
		private int m_Index;

		public void Set(ref GetFriendAtIndexOptions other)
		{
			// The version is written again on every Set, so a reused struct always carries it.
			m_ApiVersion = 1;
			Helper.Set(other.LocalUserId, ref m_LocalUserId);
			m_Index = other.Index;
		}

		public void Dispose()
		{
			Helper.Dispose(ref m_LocalUserId);
		}
	}
}
