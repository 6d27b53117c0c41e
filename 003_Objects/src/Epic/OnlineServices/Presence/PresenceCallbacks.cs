using System;
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.Presence
{
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void SetPresenceCompleteCallbackInternal(ref SetPresenceCallbackInfoInternal data);

	[StructLayout(LayoutKind.Explicit, Pack = 8)]
	internal struct SetPresenceCallbackInfoInternal : ICallbackInfoInternal
	{
		[FieldOffset(0)]
		private Result m_ResultCode;

		[FieldOffset(8)]
		private IntPtr m_ClientData;

		[FieldOffset(16)]
		private IntPtr m_LocalUserId;

		public IntPtr ClientDataPointer => m_ClientData;
	}
}
