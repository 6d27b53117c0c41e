/*
 * Managed result of an entitlements query, carrying the result code, the caller's client data and
 * the local user's account ID; the struct itself holds no entitlement data.
 */
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.Ecom
{
	[StructLayout(LayoutKind.Explicit, Pack = 8)]
	public struct QueryEntitlementsCallbackInfo : ICallbackInfo
	{
		[FieldOffset(0)]
		private Result m_ResultCode;
		[FieldOffset(8)]
		private object m_ClientData;
		[FieldOffset(16)]
		private EpicAccountId m_LocalUserId;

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

		public object GetClientData()
		{
			return m_ClientData;
		}

		/// <summary>
		/// Returns the code as a nullable Result through Helper, the form that ICallbackInfo
		/// callers use.
		/// </summary>
		public Result? GetResultCode()
		{
			return Helper.GetResultCode(ResultCode);
		}
	}
}
