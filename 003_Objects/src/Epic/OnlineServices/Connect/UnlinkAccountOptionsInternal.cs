/*
 * Native-layout options for unlinking. Set fills them from the managed struct, and Dispose
 * releases the converted user-id pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.Connect
{
	[StructLayout(LayoutKind.Explicit, Pack = 8)]
	internal struct UnlinkAccountOptionsInternal : ISettable<UnlinkAccountOptions>, IDisposable
	{
		[FieldOffset(0)]
		private int m_ApiVersion;
		[FieldOffset(8)]
		private IntPtr m_LocalUserId;

		public void Set(ref UnlinkAccountOptions other)
		{
			// The version field is stamped on each Set, before the id is converted.
			m_ApiVersion = 1;
			Helper.Set(other.LocalUserId, ref m_LocalUserId);
		}

		public void Dispose()
		{
			Helper.Dispose(ref m_LocalUserId);
		}
	}
}
