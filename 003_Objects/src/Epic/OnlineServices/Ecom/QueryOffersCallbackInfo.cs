/*
 * Managed result of an offers query, filled by QueryOffersCallbackInfoInternal.Get; it carries the
 * result code, the client data and the local user ID.
 */
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.Ecom
{
	[StructLayout(LayoutKind.Explicit, Pack = 8)]
	public struct QueryOffersCallbackInfo : ICallbackInfo
	{
		[FieldOffset(0)]
		private Result m_ResultCode;
		/// <summary>
		/// Offsets 0, 8 and 16 match those in QueryOffersCallbackInfoInternal, where these fields
		/// are native values and pointers.
		/// </summary>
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

		public Result? GetResultCode()
		{
			return Helper.GetResultCode(ResultCode);
		}
	}
}
