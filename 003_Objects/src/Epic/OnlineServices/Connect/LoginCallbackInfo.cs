/*
 * Reports the outcome of a login: the result code, the client data, the local user and a
 * continuance token. It exposes the client data and result code through ICallbackInfo.
 */
namespace Epic.OnlineServices.Connect
{
	public struct LoginCallbackInfo : ICallbackInfo
	{
		private Result m_ResultCode;

		private object m_ClientData;

		private ProductUserId m_LocalUserId;

		/// <summary>
		/// A separate token from the local user id, carried with the login result.
		/// </summary>
		private ContinuanceToken m_ContinuanceToken;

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

		public ContinuanceToken ContinuanceToken
		{
			get
			{
				return m_ContinuanceToken;
			}
			set
			{
				m_ContinuanceToken = value;
			}
		}

		public object GetClientData()
		{
			return m_ClientData;
		}

		/// <summary>
		/// Wraps the stored result code in a nullable to match ICallbackInfo.
		/// </summary>
		public Result? GetResultCode()
		{
			return m_ResultCode;
		}
	}
}
