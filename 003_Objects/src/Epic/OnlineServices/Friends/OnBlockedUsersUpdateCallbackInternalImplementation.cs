/*
 * Bridges native blocked-users update notifications to managed code. Delegate is handed to native
 * code, and EntryPoint looks up the managed callback and invokes it with the converted info.
 */
using System;

namespace Epic.OnlineServices.Friends
{
	internal static class OnBlockedUsersUpdateCallbackInternalImplementation
	{
		/// <summary>
		/// Created on first read and then reused, so every caller gets the same delegate object.
		/// </summary>
		private static OnBlockedUsersUpdateCallbackInternal s_Delegate;

		public static OnBlockedUsersUpdateCallbackInternal Delegate
		{
			get
			{
				if (s_Delegate == null)
				{
					s_Delegate = new OnBlockedUsersUpdateCallbackInternal(EntryPoint);
				}
				return s_Delegate;
			}
		}

		[MonoPInvokeCallback(typeof(OnBlockedUsersUpdateCallbackInternal))]
		public static void EntryPoint(ref OnBlockedUsersUpdateInfoInternal data)
		{
			OnBlockedUsersUpdateCallback callback;
			OnBlockedUsersUpdateInfo callbackInfo;
			// Unlike the accept, reject, send and query entry points, this calls TryGetCallback
			// instead of TryGetAndRemoveCallback.
			if (Helper.TryGetCallback(ref data, out callback, out callbackInfo))
			{
				callback(ref callbackInfo);
			}
		}
	}
}
