/*
 * Managed options that name the local account whose friend count is wanted;
 * GetFriendsCountOptionsInternal.Set copies it into native layout.
 */
namespace Epic.OnlineServices.Friends
{
	public struct GetFriendsCountOptions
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
