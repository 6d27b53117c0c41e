/*
 * Native-layout mirror of GetStatusOptions, holding a version and two account pointers. Set fills
 * all three fields from the managed struct, and Dispose hands both pointers back to Helper.
 */
using System;
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.Friends
{
	[StructLayout(LayoutKind.Explicit, Pack = 8)]
	internal struct GetStatusOptionsInternal : ISettable<GetStatusOptions>, IDisposable
	{
		[FieldOffset(0)]
		private int m_ApiVersion;

		[FieldOffset(8)]
		private IntPtr m_LocalUserId;

		/// <summary>
		/// The two pointers sit at consecutive 8-byte offsets, 8 and 16.
		/// </summary>
		[FieldOffset(16)]
		private IntPtr m_TargetUserId;

		public void Set(ref GetStatusOptions other)
		{
			m_ApiVersion = 1;
			Helper.Set(other.LocalUserId, ref m_LocalUserId);
			Helper.Set(other.TargetUserId, ref m_TargetUserId);
		}

		public void Dispose()
		{
			Helper.Dispose(ref m_LocalUserId);
			// The target pointer is released as well as the local one, matching the two Helper.Set
			// calls in Set.
			Helper.Dispose(ref m_TargetUserId);
		}
	}
}
