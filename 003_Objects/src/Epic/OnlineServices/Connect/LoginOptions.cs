/*
 * Holds the login inputs. Credentials and user login info are both nullable structs, so either one
 * can be left unset.
 */
namespace Epic.OnlineServices.Connect
{
	public struct LoginOptions
	{
		private Credentials? m_Credentials;

		private UserLoginInfo? m_UserLoginInfo;

		public Credentials? Credentials
		{
			get
			{
				return m_Credentials;
			}
			set
			{
				m_Credentials = value;
			}
		}

		public UserLoginInfo? UserLoginInfo
		{
			get
			{
				return m_UserLoginInfo;
			}
			set
			{
				m_UserLoginInfo = value;
			}
		}
	}
}
