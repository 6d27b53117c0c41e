/*
 * Native-side view of an offers-query result, with the client data and the user ID held as raw
 * pointers; Get converts it into the managed QueryOffersCallbackInfo.
 */
using System;
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.Ecom
{
	[StructLayout(LayoutKind.Explicit, Pack = 8)]
	internal struct QueryOffersCallbackInfoInternal : ICallbackInfoInternal, IGettable<QueryOffersCallbackInfo>
	{
		[FieldOffset(0)]
		private Result m_ResultCode;
		[FieldOffset(8)]
		private IntPtr m_ClientData;
		[FieldOffset(16)]
		private IntPtr m_LocalUserId;

		public IntPtr ClientDataPointer
		{
			get
			{
				return m_ClientData;
			}
		}

		public void Get(out QueryOffersCallbackInfo other)
		{
			other = default(QueryOffersCallbackInfo);
			// The result code is copied directly, while the two pointers go through Helper.Get to
			// become managed objects.
			other.ResultCode = m_ResultCode;
			object clientData;
			Helper.Get(m_ClientData, out clientData);
			other.ClientData = clientData;
			EpicAccountId localUserId;
			Helper.Get(m_LocalUserId, out localUserId);
			other.LocalUserId = localUserId;
		}
	}
}
