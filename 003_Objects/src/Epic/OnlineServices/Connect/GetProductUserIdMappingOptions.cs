/*
 * Holds the inputs for looking up a product user id mapping: the local user making the request,
 * the external account type wanted and the target product user. Each is a plain get/set property
 * over a private field.
 */
namespace Epic.OnlineServices.Connect
{
	public struct GetProductUserIdMappingOptions
	{
		private ProductUserId m_LocalUserId;

		private ExternalAccountType m_AccountIdType;

		private ProductUserId m_TargetProductUserId;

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

		public ExternalAccountType AccountIdType
		{
			get
			{
				return m_AccountIdType;
			}
			set
			{
				m_AccountIdType = value;
			}
		}

		public ProductUserId TargetProductUserId
		{
			get
			{
				return m_TargetProductUserId;
			}
			set
			{
				m_TargetProductUserId = value;
			}
		}
	}
}
