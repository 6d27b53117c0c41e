using System;

namespace AWS.AppSync.Client
{
	public class QueryOptions
	{
		
		private Guid subscriptionId;

		
		private string query;

		
		/// <summary>
		/// Guid.Empty until set; identifies the subscription these options belong to.
		/// </summary>
		public Guid SubscriptionId
		{
						get
			{
				return subscriptionId;
			}
						set
			{
				subscriptionId = value;
			}
		}

		
		public string Query
		{
						get
			{
				return query;
			}
						set
			{
				query = value;
			}
		}

		/// <summary>
		/// The subscription id as text: the key messages carry.
		/// </summary>
		public string id => subscriptionId.ToString();

		/// <summary>
		/// The API key a query is sent with.
		/// </summary>
		public string ApiKey { get; set; }

		public Subscribe getAsSubscription() => new Subscribe { query = query, variables = new Variables() };

		public string getAsRequestBody() => Newtonsoft.Json.JsonConvert.SerializeObject(getAsSubscription());

				public QueryOptions()
		{
		}
	}
}
