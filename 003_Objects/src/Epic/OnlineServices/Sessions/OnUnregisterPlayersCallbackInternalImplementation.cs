/*
 * Routes native unregister-players completions to managed code; the static cache lets Delegate
 * return one stored EntryPoint delegate once created, and EntryPoint takes and removes the handler
 * and converted info before calling it.
 */
using System;

namespace Epic.OnlineServices.Sessions
{
	internal static class OnUnregisterPlayersCallbackInternalImplementation
	{
		private static OnUnregisterPlayersCallbackInternal s_Delegate;

		public static OnUnregisterPlayersCallbackInternal Delegate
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

		[MonoPInvokeCallback(typeof(OnUnregisterPlayersCallbackInternal))]
		public static void EntryPoint(ref UnregisterPlayersCallbackInfoInternal data)
		{
			OnUnregisterPlayersCallback callback;
			UnregisterPlayersCallbackInfo callbackInfo;
			if (Helper.TryGetAndRemoveCallback(ref data, out callback, out callbackInfo))
			{
				callback(ref callbackInfo);
			}
		}
	}
}
