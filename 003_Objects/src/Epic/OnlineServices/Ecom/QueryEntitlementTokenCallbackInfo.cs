/*
 * Holds the managed result of an entitlement-token query: the result code, the caller's client
 * data, the local user's account ID and the returned token. Explicit 8-byte field offsets give
 * each field its own slot. GetClientData and GetResultCode expose the fields in the form the
 * ICallbackInfo interface uses.
 */
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.Ecom
{
	[StructLayout(LayoutKind.Explicit, Pack = 8)]
	public struct QueryEntitlementTokenCallbackInfo : ICallbackInfo
	{
		[FieldOffset(0)]
		private Result m_ResultCode;
		[FieldOffset(8)]
		private object m_ClientData;
		[FieldOffset(16)]
		private EpicAccountId m_LocalUserId;
		[FieldOffset(24)]
		private Utf8String m_EntitlementToken;

		public Result ResultCode
		{
			readonly get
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
			readonly get
			{
				return m_ClientData;
			}

			set
			{
				m_ClientData = value;
			}
		}

		public EpicAccountId LocalUserId
		{
			readonly get
			{
				return m_LocalUserId;
			}

			set
			{
				m_LocalUserId = value;
			}
		}

		public Utf8String EntitlementToken
		{
			readonly get
			{
				return m_EntitlementToken;
			}

			set
			{
				m_EntitlementToken = value;
			}
		}

		public object GetClientData()
		{
			return m_ClientData;
		}

		public Result? GetResultCode()
		{
			// Helper turns the stored code into a nullable Result.
			return Helper.GetResultCode(ResultCode);
		}
	}
}
