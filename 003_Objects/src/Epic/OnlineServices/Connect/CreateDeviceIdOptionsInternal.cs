/*
 * Builds the native options block for creating a device ID. Set stamps the latest API version and
 * copies the device model into a pointer through Helper, and Dispose hands that field to
 * Helper.Dispose.
 */
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.Connect
{
	[StructLayout(LayoutKind.Explicit, Pack = 8)]
	internal struct CreateDeviceIdOptionsInternal : ISettable<CreateDeviceIdOptions>, System.IDisposable
	{
		[FieldOffset(0)]
		private int m_ApiVersion;
		[FieldOffset(8)]
		private System.IntPtr m_DeviceModel;

		public void Set(ref CreateDeviceIdOptions other)
		{
			m_ApiVersion = ConnectInterface.CreatedeviceidApiLatest;
			Helper.Set(other.DeviceModel, ref m_DeviceModel);
		}

		public void Dispose()
		{
			Helper.Dispose(ref m_DeviceModel);
		}
	}
}
