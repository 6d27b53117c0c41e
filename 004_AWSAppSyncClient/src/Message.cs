/*
 * Carries one message as a string id, a string type and an untyped payload, each freely read and
 * written.
 */
namespace AWS.AppSync.Client
{
	public class Message
	{
		
		private string idValue;

		
		private object payloadValue;

		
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

	
		/// <summary>
		/// Typed as object, so readers must cast or convert it.
		/// </summary>
		public object payload
		{
						get
			{
				return payloadValue;
			}
						set
			{
				payloadValue = value;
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

				public Message()
		{
		}
	}
}
