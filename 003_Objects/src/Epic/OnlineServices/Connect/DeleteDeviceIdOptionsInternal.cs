/*
 * Native options for deleting a device ID carry only the API version, so Set ignores its argument
 * and Dispose has nothing to release.
 */
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.Connect
{
	[StructLayout(LayoutKind.Explicit, Pack = 8)]
	internal struct DeleteDeviceIdOptionsInternal : ISettable<DeleteDeviceIdOptions>, System.IDisposable
	{
		[FieldOffset(0)]
		private int m_ApiVersion;

		public void Set(ref DeleteDeviceIdOptions other)
		{
			m_ApiVersion = ConnectInterface.DeletedeviceidApiLatest;
		}

		public void Dispose()
		{
		}
	}
}
