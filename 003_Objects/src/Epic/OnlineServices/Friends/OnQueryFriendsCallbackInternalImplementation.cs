using System;

namespace Epic.OnlineServices.Friends
{
	internal static class OnQueryFriendsCallbackInternalImplementation
	{
		private static OnQueryFriendsCallbackInternal s_Delegate;

		public static OnQueryFriendsCallbackInternal Delegate => null;

		/// <summary>
		/// IL2CPP reverse calls need a static method tagged with this attribute.
		/// </summary>
		[MonoPInvokeCallback(typeof(OnQueryFriendsCallbackInternal))]
		public static void EntryPoint(ref QueryFriendsCallbackInfoInternal data)
		{
		}
	}
}
