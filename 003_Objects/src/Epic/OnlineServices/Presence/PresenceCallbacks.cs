using System;
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.Presence
{
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void SetPresenceCompleteCallbackInternal(ref SetPresenceCallbackInfoInternal data);

	internal struct SetPresenceCallbackInfoInternal : ICallbackInfoInternal
	{
		private CompletionInfoHeader m_Header;

		public IntPtr ClientDataPointer => m_Header.ClientData;
	}
}
