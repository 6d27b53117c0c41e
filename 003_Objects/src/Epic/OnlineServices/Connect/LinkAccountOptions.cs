/*
 * Holds the inputs for linking an account: the local user and a continuance token, each exposed
 * through a get/set property.
 */
namespace Epic.OnlineServices.Connect
{
	public struct LinkAccountOptions
	{
		private ProductUserId m_LocalUserId;

		private ContinuanceToken m_ContinuanceToken;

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
	}
}
