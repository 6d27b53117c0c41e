/*
 * Turns LoginOptions into a native layout of a version number and two pointers, and Dispose
 * releases any pointer that is not zero.
 */
using System;

namespace Epic.OnlineServices.Connect
{
	internal struct LoginOptionsInternal : ISettable<LoginOptions>, IDisposable
	{
		private int m_ApiVersion;

		private IntPtr m_Credentials;

		private IntPtr m_UserLoginInfo;

		public void Set(ref LoginOptions other)
		{
			m_ApiVersion = 2;
			// The explicit type arguments send each nullable struct through its matching internal
			// type before it is stored as a pointer.
			Helper.Set<Credentials, CredentialsInternal>(other.Credentials, ref m_Credentials);
			Helper.Set<UserLoginInfo, UserLoginInfoInternal>(other.UserLoginInfo, ref m_UserLoginInfo);
		}

		public void Dispose()
		{
			if (m_Credentials != IntPtr.Zero)
			{
				Helper.Dispose(ref m_Credentials);
			}
			if (m_UserLoginInfo != IntPtr.Zero)
			{
				Helper.Dispose(ref m_UserLoginInfo);
			}
		}
	}
}
