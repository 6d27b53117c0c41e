/*
 * Converts an IdToken to and from a native layout made of a version number and two pointers. Set
 * fills the pointers through Helper, and Get reads them back into a new IdToken. Dispose releases
 * any pointer that is not zero, so it belongs after Set once the native side has finished with the
 * data.
 */
using System;

namespace Epic.OnlineServices.Connect
{
	internal struct IdTokenInternal : IGettable<IdToken>, ISettable<IdToken>, IDisposable
	{
		private int m_ApiVersion;

		private IntPtr m_ProductUserId;

		private IntPtr m_JsonWebToken;

		public void Get(out IdToken other)
		{
			other = default(IdToken);
			Helper.Get(m_ProductUserId, out ProductUserId productUserId);
			other.ProductUserId = productUserId;
			Helper.Get(m_JsonWebToken, out Utf8String jsonWebToken);
			other.JsonWebToken = jsonWebToken;
		}

		public void Set(ref IdToken other)
		{
			// Set writes version 2 on every call, and Get never reads it.
			m_ApiVersion = 2;
			Helper.Set(other.ProductUserId, ref m_ProductUserId);
			Helper.Set(other.JsonWebToken, ref m_JsonWebToken);
		}

		public void Dispose()
		{
			if (m_ProductUserId != IntPtr.Zero)
			{
				Helper.Dispose(ref m_ProductUserId);
			}
			if (m_JsonWebToken != IntPtr.Zero)
			{
				Helper.Dispose(ref m_JsonWebToken);
			}
		}
	}
}
