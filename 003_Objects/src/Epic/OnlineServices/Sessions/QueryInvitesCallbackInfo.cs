/*
 * Managed result of a query-invites call, carrying the result code, the caller's client data and
 * the local user id, laid out at fixed offsets 0, 8 and 16.
 */
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.Sessions
{
	[StructLayout(LayoutKind.Explicit, Pack = 8)]
	public struct QueryInvitesCallbackInfo : ICallbackInfo
	{
		[FieldOffset(0)]
		private Result m_ResultCode;

		[FieldOffset(8)]
		private object m_ClientData;

		[FieldOffset(16)]
		private ProductUserId m_LocalUserId;
		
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

		public ProductUserId LocalUserId
		{
			get
			{
				return m_LocalUserId;
			}

			set
			{
				m_LocalUserId = value;
			}
		}

		public object GetClientData()
		{
			return m_ClientData;
		}

		/// <summary>
		/// Maps Success to null and any other code to itself, so a non-null return always means the
		/// call did not succeed.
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
