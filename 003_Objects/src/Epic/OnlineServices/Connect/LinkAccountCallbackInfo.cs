/*
 * Reports the outcome of linking an account: the result code, the caller's client data and the
 * local user. GetClientData and GetResultCode return the same fields through ICallbackInfo.
 */
namespace Epic.OnlineServices.Connect
{
	public struct LinkAccountCallbackInfo : ICallbackInfo
	{
		private Result m_ResultCode;

		private object m_ClientData;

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
		/// The result code is always present here, but it is returned as a nullable to fit the
		/// shared interface.
		/// </summary>
		public Result? GetResultCode()
		{
			return m_ResultCode;
		}
	}
}
