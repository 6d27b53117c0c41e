/*
 * Managed options that name the local account whose friends list is queried.
 */
namespace Epic.OnlineServices.Friends
{
	public struct QueryFriendsOptions
	{
		private EpicAccountId m_LocalUserId;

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
	}
}
