/*
 * Caller-side login details for a user, made of a display name and a second UTF-8 string named
 * NsaIdToken.
 */
using System;
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.Connect
{
	[Serializable]
	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	public struct UserLoginInfo
	{
		private Utf8String m_DisplayName;
		private Utf8String m_NsaIdToken;

		public Utf8String DisplayName
		{
			get
			{
				return m_DisplayName;
			}
			set
			{
				m_DisplayName = value;
			}
		}

		public Utf8String NsaIdToken
		{
			get
			{
				return m_NsaIdToken;
			}
			set
			{
				m_NsaIdToken = value;
			}
		}
	}
}
