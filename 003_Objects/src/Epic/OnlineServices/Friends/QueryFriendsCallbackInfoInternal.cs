/*
 * Native-layout form of a query-friends completion. Get copies the result code directly and
 * converts the two pointers into client data and an account id through Helper, while
 * ClientDataPointer exposes the raw client-data pointer for ICallbackInfoInternal.
 */
using System;
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.Friends
{
	[StructLayout(LayoutKind.Explicit, Pack = 8)]
	internal struct QueryFriendsCallbackInfoInternal : ICallbackInfoInternal, IGettable<QueryFriendsCallbackInfo>
	{
		[FieldOffset(0)]
		private Result m_ResultCode;

		[FieldOffset(8)]
		private IntPtr m_ClientData;

		[FieldOffset(16)]
		private IntPtr m_LocalUserId;

		/// <summary>
		/// Returns the raw pointer without conversion, as ICallbackInfoInternal requires.
		/// </summary>
		public IntPtr ClientDataPointer => m_ClientData;

		public void Get(out QueryFriendsCallbackInfo other)
		{
			// Starting from default clears any values the out struct held before.
			other = default(QueryFriendsCallbackInfo);
			other.ResultCode = m_ResultCode;
			Helper.Get(m_ClientData, out object clientData);
			other.ClientData = clientData;
			Helper.Get(m_LocalUserId, out EpicAccountId localUserId);
			other.LocalUserId = localUserId;
		}
	}
}
