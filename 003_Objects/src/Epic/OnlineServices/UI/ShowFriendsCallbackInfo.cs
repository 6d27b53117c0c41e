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
			return default(object);
		}

		public Result? GetResultCode()
		{
			return default(Result?);
		}
	}

	/// <summary>
	/// Unlike the options structs, there is no version field here. The fields are read in declared
	/// order.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	internal struct ShowFriendsCallbackInfoInternal : ICallbackInfoInternal, IGettable<ShowFriendsCallbackInfo>
	{
		/// <summary>
		/// Keep the result code ahead of the client-data pointer to match the native callback
		/// layout.
		/// </summary>
		private Result m_ResultCode;
		private IntPtr m_ClientData;
		private IntPtr m_LocalUserId;
		public IntPtr ClientDataPointer
		{
			get
			{
				return default(IntPtr);
			}
		}

		public void Get(out ShowFriendsCallbackInfo other)
		{
			other = default(ShowFriendsCallbackInfo);
		}
	}
}
