using System;
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.Presence
{
	public delegate void SetPresenceCompleteCallback(ref SetPresenceCallbackInfo data);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void SetPresenceCompleteCallbackInternal(ref SetPresenceCallbackInfoInternal data);

	/// <summary>
	/// After the header, as the native struct lays it out: the result of the rich presence text on its own.
	/// </summary>
	internal struct SetPresenceCallbackInfoInternal : ICallbackInfoInternal, IGettable<SetPresenceCallbackInfo>
	{
		private CompletionInfoHeader m_Header;

		private Result m_RichPresenceResultCode;

		public IntPtr ClientDataPointer => m_Header.ClientData;

		public void Get(out SetPresenceCallbackInfo other)
		{
			m_Header.Get(out Result resultCode, out object clientData, out EpicAccountId localUserId);
			other = new SetPresenceCallbackInfo { ResultCode = resultCode, ClientData = clientData, LocalUserId = localUserId, RichPresenceResultCode = m_RichPresenceResultCode };
		}
	}
}
