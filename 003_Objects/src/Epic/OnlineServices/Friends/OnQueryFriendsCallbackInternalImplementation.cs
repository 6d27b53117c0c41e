/*
 * Bridges native query-friends completions to managed code. Delegate is what native code receives;
 * EntryPoint converts the native info and runs the matching managed callback.
 */
using System;

namespace Epic.OnlineServices.Friends
{
	internal static class OnQueryFriendsCallbackInternalImplementation
	{
		/// <summary>
		/// Created once on first read, then the same instance is returned.
		/// </summary>
		private static OnQueryFriendsCallbackInternal s_Delegate;

		public static OnQueryFriendsCallbackInternal Delegate
		{
			get
			{
				if (s_Delegate == null)
				{
					s_Delegate = new OnQueryFriendsCallbackInternal(EntryPoint);
				}
				return s_Delegate;
			}
		}

		[MonoPInvokeCallback(typeof(OnQueryFriendsCallbackInternal))]
		public static void EntryPoint(ref QueryFriendsCallbackInfoInternal data)
		{
			OnQueryFriendsCallback callback;
			QueryFriendsCallbackInfo callbackInfo;
			// TryGetAndRemoveCallback is used here; when it returns false, the callback is not
			// invoked.
			if (Helper.TryGetAndRemoveCallback(ref data, out callback, out callbackInfo))
			{
				callback(ref callbackInfo);
			}
		}
	}
}
