/*
 * Prepares the native options for counting a product user's external accounts. Set writes the
 * matching API version and turns TargetUserId into a pointer through Helper.Set, and Dispose
 * passes that pointer field to Helper.Dispose.
 */
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.Connect
{
	[StructLayout(LayoutKind.Explicit, Pack = 8)]
	internal struct GetProductUserExternalAccountCountOptionsInternal : ISettable<GetProductUserExternalAccountCountOptions>, System.IDisposable
	{
		[FieldOffset(0)]
		private int m_ApiVersion;
		[FieldOffset(8)]
		private System.IntPtr m_TargetUserId;

		public void Set(ref GetProductUserExternalAccountCountOptions other)
		{
			m_ApiVersion = ConnectInterface.GetproductuserexternalaccountcountApiLatest;
			Helper.Set(other.TargetUserId, ref m_TargetUserId);
		}

		public void Dispose()
		{
			Helper.Dispose(ref m_TargetUserId);
		}
	}
}
