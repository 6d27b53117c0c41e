/*
 * Holds a query string and a Variables object, the shape QueryOptions builds and serializes as a
 * request body.
 */
namespace AWS.AppSync.Client
{
	public class Subscribe
	{
		
		private string queryValue;

		
		private Variables variablesValue;

		
		public string query
		{
						get
			{
				return queryValue;
			}
						set
			{
				queryValue = value;
			}
		}

		
		public Variables variables
		{
						get
			{
				return variablesValue;
			}
						set
			{
				variablesValue = value;
			}
		}

				public Subscribe()
		{
		}
	}
}
