/*
 * Turns a native completion record into a managed result. The internal struct holds the result
 * code and raw pointers to the client data and the local user. Get resolves each pointer through
 * Helper into the public struct.
 */
using System;
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.UI
{
	public struct ShowFriendsCallbackInfo : ICallbackInfo
	{
		public Result ResultCode { readonly get; set; }

		public object ClientData { readonly get; set; }

		public EpicAccountId LocalUserId { readonly get; set; }

		public object GetClientData()
		{
			return ClientData;
		}

		public Result? GetResultCode()
		{
			// Wraps the stored code in a nullable, but this type always holds a code, so the value
			// is never null.
			return ResultCode;
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	internal struct ShowFriendsCallbackInfoInternal : ICallbackInfoInternal, IGettable<ShowFriendsCallbackInfo>
	{
		private Result m_ResultCode;
		private IntPtr m_ClientData;
		private IntPtr m_LocalUserId;
		public IntPtr ClientDataPointer
		{
			get
			{
				return m_ClientData;
			}
		}

		public void Get(out ShowFriendsCallbackInfo other)
		{
			other = default(ShowFriendsCallbackInfo);
			other.ResultCode = m_ResultCode;
			Helper.Get(m_ClientData, out object clientData);
			other.ClientData = clientData;
			Helper.Get(m_LocalUserId, out EpicAccountId localUserId);
			other.LocalUserId = localUserId;
		}
	}
}
