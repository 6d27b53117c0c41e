/*
 * Routes native start-session completions to managed code: Delegate caches one delegate to
 * EntryPoint, and EntryPoint takes and removes the pending handler with its converted info,
 * invoking it only when found.
 */
using System;

namespace Epic.OnlineServices.Sessions
{
	internal static class OnStartSessionCallbackInternalImplementation
	{
		private static OnStartSessionCallbackInternal s_Delegate;

		public static OnStartSessionCallbackInternal Delegate
		{
			get
			{
				if (s_Delegate == null)
				{
					s_Delegate = EntryPoint;
				}

				return s_Delegate;
			}
		}

		[MonoPInvokeCallback(typeof(OnStartSessionCallbackInternal))]
		public static void EntryPoint(ref StartSessionCallbackInfoInternal data)
		{
			OnStartSessionCallback callback;
			StartSessionCallbackInfo callbackInfo;
			if (Helper.TryGetAndRemoveCallback(ref data, out callback, out callbackInfo))
			{
				callback(ref callbackInfo);
			}
		}
	}
}
