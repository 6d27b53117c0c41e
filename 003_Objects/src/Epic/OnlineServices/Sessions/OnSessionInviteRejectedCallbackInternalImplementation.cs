/*
 * Delivers native invite-rejected events to the managed handler: the lazily cached Delegate wraps
 * EntryPoint, which uses TryGetCallback, the non-removing lookup, and calls the handler only when
 * a handler and converted info were obtained.
 */
using System;

namespace Epic.OnlineServices.Sessions
{
	internal static class OnSessionInviteRejectedCallbackInternalImplementation
	{
		private static OnSessionInviteRejectedCallbackInternal s_Delegate;

		public static OnSessionInviteRejectedCallbackInternal Delegate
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

		[MonoPInvokeCallback(typeof(OnSessionInviteRejectedCallbackInternal))]
		public static void EntryPoint(ref SessionInviteRejectedCallbackInfoInternal data)
		{
			OnSessionInviteRejectedCallback callback;
			SessionInviteRejectedCallbackInfo callbackInfo;
			if (Helper.TryGetCallback(ref data, out callback, out callbackInfo))
			{
				callback(ref callbackInfo);
			}
		}
	}
}
