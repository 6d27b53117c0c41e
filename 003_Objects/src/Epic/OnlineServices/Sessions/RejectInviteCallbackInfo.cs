/*
 * Managed result of a reject-invite call, holding only the result code at offset 0 and the
 * caller's client data at offset 8.
 */
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.Sessions
{
	[StructLayout(LayoutKind.Explicit, Pack = 8)]
	public struct RejectInviteCallbackInfo : ICallbackInfo
	{
		[FieldOffset(0)]
		private Result m_ResultCode;

		[FieldOffset(8)]
		private object m_ClientData;
		
		public Result ResultCode
		{
			get
			{
				return m_ResultCode;
			}

			set
			{
				m_ResultCode = value;
			}
		}
		
		public object ClientData
		{
			get
			{
				return m_ClientData;
			}

			set
			{
				m_ClientData = value;
			}
		}

		public object GetClientData()
		{
			return m_ClientData;
		}

		/// <summary>
		/// Success yields null; any other result code is returned wrapped in the nullable.
		/// </summary>
		public Result? GetResultCode()
		{
			if (m_ResultCode == Result.Success)
			{
				return null;
			}
			return m_ResultCode;
		}
	}
}
