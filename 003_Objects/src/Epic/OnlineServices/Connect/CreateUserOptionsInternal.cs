/*
 * Packs CreateUserOptions into the native layout. Set records the create-user API version and
 * stores the continuance token as a pointer via Helper.Set, and Dispose passes that same field to
 * Helper.Dispose.
 */
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.Connect
{
	[StructLayout(LayoutKind.Explicit, Pack = 8)]
	internal struct CreateUserOptionsInternal : ISettable<CreateUserOptions>, System.IDisposable
	{
		[FieldOffset(0)]
		private int m_ApiVersion;
		[FieldOffset(8)]
		private System.IntPtr m_ContinuanceToken;

		public void Set(ref CreateUserOptions other)
		{
			m_ApiVersion = ConnectInterface.CreateuserApiLatest;
			Helper.Set(other.ContinuanceToken, ref m_ContinuanceToken);
		}

		public void Dispose()
		{
			Helper.Dispose(ref m_ContinuanceToken);
		}
	}
}
