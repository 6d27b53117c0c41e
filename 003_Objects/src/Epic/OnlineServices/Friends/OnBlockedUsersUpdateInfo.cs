/*
 * Managed data delivered with a blocked-users update: the local and target accounts, whether the
 * target is now blocked, and the caller's client data. It implements ICallbackInfo for the generic
 * callback helpers.
 */
namespace Epic.OnlineServices.Friends
{
	public struct OnBlockedUsersUpdateInfo : ICallbackInfo
	{
		private object m_ClientData;

		private EpicAccountId m_LocalUserId;

		private EpicAccountId m_TargetUserId;

		/// <summary>
		/// True when the update reports the target as blocked.
		/// </summary>
		private bool m_Blocked;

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

		public bool Blocked
		{
			get
			{
				return m_Blocked;
			}
			set
			{
				m_Blocked = value;
			}
		}

		public object GetClientData()
		{
			return m_ClientData;
		}

		/// <summary>
		/// Always null, because an update notification carries no result code, unlike
		/// QueryFriendsCallbackInfo.
		/// </summary>
		public Result? GetResultCode()
		{
			return null;
		}
	}
}
