/*
 * Native form of the reject-invite result: ClientDataPointer exposes the raw client data pointer,
 * and Get copies the result code and converts that pointer to a managed object through Helper.Get
 * to build the managed struct.
 */
using System;
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.Sessions
{
	[StructLayout(LayoutKind.Explicit, Pack = 8)]
	internal struct RejectInviteCallbackInfoInternal : ICallbackInfoInternal, IGettable<RejectInviteCallbackInfo>
	{
		[FieldOffset(0)]
		private Result m_ResultCode;

		[FieldOffset(8)]
		private IntPtr m_ClientData;

		public IntPtr ClientDataPointer
		{
			get
			{
				return m_ClientData;
			}
		}

		public void Get(out RejectInviteCallbackInfo other)
		{
			other = new RejectInviteCallbackInfo();
			other.ResultCode = m_ResultCode;
			object clientData;
			Helper.Get<object>(m_ClientData, out clientData);
			other.ClientData = clientData;
		}
	}
}
