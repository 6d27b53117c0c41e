/*
 * Holds payload data as a raw string beside an Extensions object, both freely settable.
 */
namespace AWS.AppSync.Client
{
	public class Payload
	{
		
		private string dataValue;

		
		private Extensions extensionsValue;

		
		/// <summary>
		/// Nothing here parses the string.
		/// </summary>
		public string data
		{
						get
			{
				return dataValue;
			}
						set
			{
				dataValue = value;
			}
		}

		
		public Extensions extensions
		{
						get
			{
				return extensionsValue;
			}
						set
			{
				extensionsValue = value;
			}
		}

				public Payload()
		{
		}
	}
}
