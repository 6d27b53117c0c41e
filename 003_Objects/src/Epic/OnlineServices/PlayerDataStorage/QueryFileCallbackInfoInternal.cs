/*
 * Native-layout form of a file-query result. Sequential layout fixes the binary order of the three
 * fields. Get starts from a default QueryFileCallbackInfo, copies the result code, and converts
 * the client-data and user pointers through Helper.Get.
 */
using System;
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.PlayerDataStorage
{
	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	internal struct QueryFileCallbackInfoInternal : ICallbackInfoInternal, IGettable<QueryFileCallbackInfo>
	{
		private Result m_ResultCode;
		private IntPtr m_ClientData;
		private IntPtr m_LocalUserId;
		/// <summary>
		/// Raw client-data pointer exposed through ICallbackInfoInternal, without the conversion
		/// that Get performs.
		/// </summary>
		public IntPtr ClientDataPointer => m_ClientData;

		public void Get(out QueryFileCallbackInfo other)
		{
			other = default(QueryFileCallbackInfo);
			other.ResultCode = m_ResultCode;
			Helper.Get(m_ClientData, out object clientData);
			other.ClientData = clientData;
			Helper.Get(m_LocalUserId, out ProductUserId localUserId);
			other.LocalUserId = localUserId;
		}
	}
}
