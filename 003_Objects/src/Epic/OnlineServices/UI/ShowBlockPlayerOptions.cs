/*
 * Holds two account identifiers and turns each into a raw pointer field of a sequential, 8-byte
 * packed struct stamped with the latest API version. Set fills both pointers through Helper.Set,
 * and Dispose passes the same two fields to Helper.Dispose.
 */
using System;
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.UI
{
	public struct ShowBlockPlayerOptions
	{
		public EpicAccountId LocalUserId { readonly get; set; }

		public EpicAccountId TargetUserId { readonly get; set; }
	}
	
	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	internal struct ShowBlockPlayerOptionsInternal : ISettable<ShowBlockPlayerOptions>, IDisposable
	{
		private int m_ApiVersion;
		private IntPtr m_LocalUserId;
		private IntPtr m_TargetUserId;
		
		public void Set(ref ShowBlockPlayerOptions other)
		{
			m_ApiVersion = UIInterface.ShowblockplayerApiLatest;
			Helper.Set(other.LocalUserId, ref m_LocalUserId);
			Helper.Set(other.TargetUserId, ref m_TargetUserId);
		}

		public void Dispose()
		{
			Helper.Dispose(ref m_LocalUserId);
			Helper.Dispose(ref m_TargetUserId);
		}
	}
}
