namespace AWS.AppSync.Client
{
	/// <summary>
	/// Outgoing request with only an id and a type; both are null until set.
	/// </summary>
	public class Request
	{
		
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
