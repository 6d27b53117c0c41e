/*
 * Managed result of a friends query: the outcome code, the local account, and the caller's client
 * data. QueryFriendsCallbackInfoInternal.Get fills it from native data.
 */
namespace Epic.OnlineServices.Friends
{
	public struct QueryFriendsCallbackInfo : ICallbackInfo
	{
		/// <summary>
		/// This is the value GetResultCode wraps for the shared callback helpers.
		/// </summary>
		private Result m_ResultCode;

		private object m_ClientData;

		private EpicAccountId m_LocalUserId;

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

		public EpicAccountId LocalUserId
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
		/// Wraps ResultCode as a nullable value, so callers always receive a value here, unlike the
		/// update infos that return null.
		/// </summary>
		public Result? GetResultCode()
		{
			return ResultCode;
		}
	}
}
