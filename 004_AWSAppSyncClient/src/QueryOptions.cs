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

				public QueryOptions()
		{
		}
	}
}
