/*
 * Turns LinkAccountOptions into a native layout of a version number and two pointers. Dispose
 * releases any pointer that is not zero.
 */
using System;

namespace Epic.OnlineServices.Connect
{
	internal struct LinkAccountOptionsInternal : ISettable<LinkAccountOptions>, IDisposable
	{
		private int m_ApiVersion;

		private IntPtr m_LocalUserId;

		private IntPtr m_ContinuanceToken;

		public void Set(ref LinkAccountOptions other)
		{
			// The version written here is 1, while the IdToken and login layouts write 2.
			m_ApiVersion = 1;
			Helper.Set(other.LocalUserId, ref m_LocalUserId);
			Helper.Set(other.ContinuanceToken, ref m_ContinuanceToken);
		}

		public void Dispose()
		{
			if (m_LocalUserId != IntPtr.Zero)
			{
				Helper.Dispose(ref m_LocalUserId);
			}
			if (m_ContinuanceToken != IntPtr.Zero)
			{
				Helper.Dispose(ref m_ContinuanceToken);
			}
		}
	}
}
