/*
 * Bridges native register-players completions to the caller's managed handler: Delegate hands out
 * one cached delegate to EntryPoint, which takes and removes the registered handler with the
 * converted result and invokes it.
 */
using System;

namespace Epic.OnlineServices.Sessions
{
	internal static class OnRegisterPlayersCallbackInternalImplementation
	{
		private static OnRegisterPlayersCallbackInternal s_Delegate;

		public static OnRegisterPlayersCallbackInternal Delegate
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

		[MonoPInvokeCallback(typeof(OnRegisterPlayersCallbackInternal))]
		public static void EntryPoint(ref RegisterPlayersCallbackInfoInternal data)
		{
			OnRegisterPlayersCallback callback;
			RegisterPlayersCallbackInfo callbackInfo;
			if (Helper.TryGetAndRemoveCallback(ref data, out callback, out callbackInfo))
			{
				callback(ref callbackInfo);
			}
		}
	}
}
