/*
 * Pairs a product user id with a JSON web token string as a plain value, each exposed through a
 * get/set property.
 */
namespace Epic.OnlineServices.Connect
{
	public struct IdToken
	{
		private ProductUserId m_ProductUserId;

		private Utf8String m_JsonWebToken;

		public ProductUserId ProductUserId
		{
			get
			{
				return m_ProductUserId;
			}
			set
			{
				m_ProductUserId = value;
			}
		}

		public Utf8String JsonWebToken
		{
			get
			{
				return m_JsonWebToken;
			}
			set
			{
				m_JsonWebToken = value;
			}
		}
	}
}
