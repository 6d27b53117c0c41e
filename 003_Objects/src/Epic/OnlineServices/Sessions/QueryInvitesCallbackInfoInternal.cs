/*
 * Native-side form of the query-invites result: fields sit at the same offsets as the managed
 * struct but hold raw pointers, ClientDataPointer exposes the client data pointer, and Get builds
 * the managed struct by converting each pointer through Helper.Get.
 */
using System;
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.Sessions
{
	[StructLayout(LayoutKind.Explicit, Pack = 8)]
	internal struct QueryInvitesCallbackInfoInternal : ICallbackInfoInternal, IGettable<QueryInvitesCallbackInfo>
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

		public void Get(out QueryInvitesCallbackInfo other)
		{
			other = new QueryInvitesCallbackInfo();
			other.ResultCode = m_ResultCode;
			object clientData;
			Helper.Get<object>(m_ClientData, out clientData);
			other.ClientData = clientData;
			ProductUserId localUserId;
			Helper.Get(m_LocalUserId, out localUserId);
			other.LocalUserId = localUserId;
		}
	}
}
