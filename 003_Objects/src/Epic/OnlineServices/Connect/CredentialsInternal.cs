/*
 * Converts Credentials to native form, with the version at offset 0, the token pointer at 8 and
 * the credential type at 16. Only the token goes through Helper, so Dispose touches only it.
 */
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.Connect
{
	[StructLayout(LayoutKind.Explicit, Pack = 8)]
	internal struct CredentialsInternal : ISettable<Credentials>, System.IDisposable
	{
		[FieldOffset(0)]
		private int m_ApiVersion;
		[FieldOffset(8)]
		private System.IntPtr m_Token;
		[FieldOffset(16)]
		private ExternalCredentialType m_Type;

		public void Set(ref Credentials other)
		{
			m_ApiVersion = ConnectInterface.CredentialsApiLatest;
			Helper.Set(other.Token, ref m_Token);
			m_Type = other.Type;
		}

		public void Dispose()
		{
			Helper.Dispose(ref m_Token);
		}
	}
}
