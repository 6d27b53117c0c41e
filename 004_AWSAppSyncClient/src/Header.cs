/*
 * Bundles a host and API key, set on inherited members, with a read-only authorization type.
 */
namespace AWS.AppSync.Client
{
	public class Header : BetterAuthorization
	{
		
		private AuthType headerType;

		public AuthType type => headerType;

				public Header(string Host, string APIKey, AuthType type)
		{
			host = Host;
			apiKey = APIKey;
			headerType = type;
		}
	}
}
