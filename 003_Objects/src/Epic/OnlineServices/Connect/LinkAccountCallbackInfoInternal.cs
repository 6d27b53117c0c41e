/*
 * Mirrors the native layout of the link-account callback, which holds client data and the local
 * user as raw pointers. Get copies the result code as is and converts each pointer through Helper.
 */
using System;

namespace Epic.OnlineServices.Connect
{
	internal struct LinkAccountCallbackInfoInternal : ICallbackInfoInternal, IGettable<LinkAccountCallbackInfo>
	{
		private Result m_ResultCode;

		private IntPtr m_ClientData;

		private IntPtr m_LocalUserId;

		/// <summary>
		/// Gives the raw client data pointer without converting it through Helper.
		/// </summary>
		public IntPtr ClientDataPointer => m_ClientData;

		public void Get(out LinkAccountCallbackInfo other)
		{
			other = default(LinkAccountCallbackInfo);
			other.ResultCode = m_ResultCode;
			Helper.Get(m_ClientData, out object clientData);
			other.ClientData = clientData;
			Helper.Get(m_LocalUserId, out ProductUserId productUserId);
			other.LocalUserId = productUserId;
		}
	}
}
