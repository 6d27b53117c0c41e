/*
 * Bridges native friends-update notifications to managed code through a lazily created delegate.
 * EntryPoint converts the native info and calls the managed callback when one is found.
 */
using System;

namespace Epic.OnlineServices.Friends
{
	internal static class OnFriendsUpdateCallbackInternalImplementation
	{
		private static OnFriendsUpdateCallbackInternal s_Delegate;

		public static OnFriendsUpdateCallbackInternal Delegate
		{
			get
			{
				if (s_Delegate == null)
				{
					s_Delegate = new OnFriendsUpdateCallbackInternal(EntryPoint);
				}
				return s_Delegate;
			}
		}

		[MonoPInvokeCallback(typeof(OnFriendsUpdateCallbackInternal))]
		public static void EntryPoint(ref OnFriendsUpdateInfoInternal data)
		{
			OnFriendsUpdateCallback callback;
			OnFriendsUpdateInfo callbackInfo;
			// TryGetCallback is used here rather than the remove variant that the one-shot query
			// and invite entry points use.
			if (Helper.TryGetCallback(ref data, out callback, out callbackInfo))
			{
				callback(ref callbackInfo);
			}
		}
	}
}
