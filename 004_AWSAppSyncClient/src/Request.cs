/*
 * Describes a request by id and type, and declares three constant strings for the type.
 */
namespace AWS.AppSync.Client
{
	public class Request
	{
		/// <summary>
		/// The type setter does not check values against these.
		/// </summary>
		public const string GQL_CONNECTION_INIT = "connection_init";
		public const string GQL_START = "start";
		public const string GQL_STOP = "stop";
		
		private string idValue;

		
		private string typeValue;

		
		public string id
		{
						get
			{
				return idValue;
			}
						set
			{
				idValue = value;
			}
		}

		
		public string type
		{
						get
			{
				return typeValue;
			}
						set
			{
				typeValue = value;
			}
		}

				public Request()
		{
		}
	}
}
