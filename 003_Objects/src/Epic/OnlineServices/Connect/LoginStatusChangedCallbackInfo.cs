/*
 * Reports a change in a local user's login status, carrying the previous and current status along
 * with the client data. Unlike the other callback infos, it has no result code.
 */
namespace Epic.OnlineServices.Connect
{
	public struct LoginStatusChangedCallbackInfo : ICallbackInfo
	{
		private object m_ClientData;

		private ProductUserId m_LocalUserId;

		private LoginStatus m_PreviousStatus;

		private LoginStatus m_CurrentStatus;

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

		public LoginStatus PreviousStatus
		{
			get
			{
				return m_PreviousStatus;
			}
			set
			{
				m_PreviousStatus = value;
			}
		}

		public LoginStatus CurrentStatus
		{
			get
			{
				return m_CurrentStatus;
			}
			set
			{
				m_CurrentStatus = value;
			}
		}

		public object GetClientData()
		{
			return m_ClientData;
		}

		/// <summary>
		/// Always returns null because this callback stores no result code. Callers reading it
		/// through ICallbackInfo must handle the null case.
		/// </summary>
		public Result? GetResultCode()
		{
			return null;
		}
	}
}
