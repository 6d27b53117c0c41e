/*
 * Managed options that pair a local account with the target account whose friendship status is
 * asked for. GetStatusOptionsInternal.Set copies both ids into native layout.
 */
namespace Epic.OnlineServices.Friends
{
	public struct GetStatusOptions
	{
		private EpicAccountId m_LocalUserId;

		private EpicAccountId m_TargetUserId;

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
	}
}
