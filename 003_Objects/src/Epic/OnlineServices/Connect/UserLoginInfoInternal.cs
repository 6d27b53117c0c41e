/*
 * Native-layout copy of the login details. Set converts both UTF-8 strings into pointer fields,
 * and Dispose hands each back to Helper.
 */
using System;
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.Connect
{
	[StructLayout(LayoutKind.Explicit, Pack = 8)]
	internal struct UserLoginInfoInternal : ISettable<UserLoginInfo>, IDisposable
	{
		[FieldOffset(0)]
		private int m_ApiVersion;
		[FieldOffset(8)]
		private IntPtr m_DisplayName;

		[FieldOffset(16)]
		private IntPtr m_NsaIdToken;

		public void Set(ref UserLoginInfo other)
		{
			// The version is written on each Set, ahead of the two string conversions.
			m_ApiVersion = 1;
			Helper.Set(other.DisplayName, ref m_DisplayName);
			Helper.Set(other.NsaIdToken, ref m_NsaIdToken);
		}

		public void Dispose()
		{
			// Both pointers go through Helper.Dispose, matching the two Helper.Set calls.
			Helper.Dispose(ref m_DisplayName);
			Helper.Dispose(ref m_NsaIdToken);
		}
	}
}
