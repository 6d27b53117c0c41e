/*
 * Marshals LogoutOptions into a native-layout struct: Set stamps the latest logout API version and
 * marshals the user ID, and Dispose releases that marshalled ID afterwards.
 */
using System;
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.Connect
{
	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	internal struct LogoutOptionsInternal : ISettable<LogoutOptions>, IDisposable
	{
#pragma warning disable IDE1006
		private int m_ApiVersion;
		private IntPtr m_LocalUserId;
#pragma warning restore IDE1006
		public void Set(ref LogoutOptions other)
		{
			m_ApiVersion = ConnectInterface.LogoutApiLatest;
			Helper.TryMarshalSet(ref m_LocalUserId, other.LocalUserId);
		}

		public void Dispose()
		{
			Helper.TryMarshalDispose(ref m_LocalUserId);
		}
	}
}
