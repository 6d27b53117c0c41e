/*
 * Gives native code one cached delegate for delete-cache completion. The delegate is built on
 * first access and kept in a static field, so it stays reachable while native code holds it.
 * EntryPoint converts the native info and looks up the managed handler.
 */
using System;
using Epic.OnlineServices.Platform;

namespace Epic.OnlineServices.PlayerDataStorage
{
	internal static class OnDeleteCacheCompleteCallbackInternalImplementation
	{
		private static OnDeleteCacheCompleteCallbackInternal s_Delegate;

		public static OnDeleteCacheCompleteCallbackInternal Delegate
		{
			get
			{
				if (s_Delegate == null)
				{
					s_Delegate = new OnDeleteCacheCompleteCallbackInternal(EntryPoint);
				}
				return s_Delegate;
			}
		}

		[AOT.MonoPInvokeCallback(typeof(OnDeleteCacheCompleteCallbackInternal))]
		public static void EntryPoint(ref DeleteCacheCallbackInfoInternal data)
		{
			OnDeleteCacheCompleteCallback callback;
			DeleteCacheCallbackInfo callbackInfo;
			// The handler is removed as it is fetched, so at most one invocation reaches it. If no
			// handler is found, nothing runs.
			if (Helper.TryGetAndRemoveCallback(ref data, out callback, out callbackInfo))
			{
				callback(ref callbackInfo);
			}
		}
	}
}
