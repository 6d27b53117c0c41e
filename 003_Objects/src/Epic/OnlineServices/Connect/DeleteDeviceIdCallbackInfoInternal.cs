/*
 * Native-layout result of a device ID deletion. Get copies the result code and resolves the
 * client-data pointer to an object via Helper.Get to fill DeleteDeviceIdCallbackInfo.
 */
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.Connect
{
	[StructLayout(LayoutKind.Explicit, Pack = 8)]
	internal struct DeleteDeviceIdCallbackInfoInternal : ICallbackInfoInternal, IGettable<DeleteDeviceIdCallbackInfo>
	{
		[FieldOffset(0)]
		private Result m_ResultCode;
		[FieldOffset(8)]
		private System.IntPtr m_ClientData;

		/// <summary>
		/// Returns the raw pointer without converting it.
		/// </summary>
		public System.IntPtr ClientDataPointer => m_ClientData;

		public void Get(out DeleteDeviceIdCallbackInfo other)
		{
			other = new DeleteDeviceIdCallbackInfo();
			other.ResultCode = m_ResultCode;
			Helper.Get(m_ClientData, out object clientData);
			other.ClientData = clientData;
		}
	}
}
