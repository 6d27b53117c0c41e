using System;

namespace AWS.AppSync.Client
{
	public class Subscription
	{
		
		public Action<object> SubscriptionAction;

		
		/// <summary>
		/// Error callback, kept apart from the data callback SubscriptionAction.
		/// </summary>
		public Action<Exception> SubscriptionExceptionAction;

		
		public string Message;

		
		public bool IsSubscribed;

		
		public Type ReturnType;

		/// <summary>
		/// The query id the subscription is started and stopped under.
		/// </summary>
		public string id;

				public Subscription()
		{
		}
	}
}
