/*
 * Managed data delivered when a friendship changes. It holds both accounts, the status before and
 * after the change, and the caller's client data, and it implements ICallbackInfo so the shared
 * helpers can read client data and result.
 */
namespace Epic.OnlineServices.Friends
{
	public struct OnFriendsUpdateInfo : ICallbackInfo
	{
		private object m_ClientData;

		private EpicAccountId m_LocalUserId;

		private EpicAccountId m_TargetUserId;

		/// <summary>
		/// Comparing PreviousStatus with CurrentStatus shows what kind of transition occurred.
		/// </summary>
		private FriendsStatus m_PreviousStatus;

		private FriendsStatus m_CurrentStatus;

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

		public EpicAccountId TargetUserId
		{
			get
			{
				return m_TargetUserId;
			}
			set
			{
				m_TargetUserId = value;
			}
		}

		public FriendsStatus PreviousStatus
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

		public FriendsStatus CurrentStatus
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
		/// Returns null on every call, since this notification has no result code.
		/// </summary>
		public Result? GetResultCode()
		{
			return null;
		}
	}
}
