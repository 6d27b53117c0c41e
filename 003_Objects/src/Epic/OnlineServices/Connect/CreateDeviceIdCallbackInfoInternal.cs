/*
 * Mirrors a native callback result laid out at fixed offsets. Get converts it into the public
 * CreateDeviceIdCallbackInfo and turns the client-data pointer back into an object.
 */
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.Connect
{
	[StructLayout(LayoutKind.Explicit, Pack = 8)]
	internal struct CreateDeviceIdCallbackInfoInternal : ICallbackInfoInternal, IGettable<CreateDeviceIdCallbackInfo>
	{
		[FieldOffset(0)]
		private Result m_ResultCode;
		/// <summary>
		/// Offset 8 leaves a gap after the result code so the pointer sits on an 8-byte boundary.
		/// </summary>
		[FieldOffset(8)]
		private System.IntPtr m_ClientData;

		public System.IntPtr ClientDataPointer => m_ClientData;

		public void Get(out CreateDeviceIdCallbackInfo other)
		{
			other = new CreateDeviceIdCallbackInfo();
			other.ResultCode = m_ResultCode;
			Helper.Get(m_ClientData, out object clientData);
			other.ClientData = clientData;
		}
	}
}
