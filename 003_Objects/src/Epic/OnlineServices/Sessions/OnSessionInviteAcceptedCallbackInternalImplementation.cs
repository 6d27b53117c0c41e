/*
 * Delivers native invite-accepted notifications to the managed handler: Delegate lazily caches a
 * delegate to EntryPoint, which looks the handler up with TryGetCallback rather than the removing
 * variant, then invokes it with the converted info.
 */
using System;

namespace Epic.OnlineServices.Sessions
{
	internal static class OnSessionInviteAcceptedCallbackInternalImplementation
	{
		private static OnSessionInviteAcceptedCallbackInternal s_Delegate;

		public static OnSessionInviteAcceptedCallbackInternal Delegate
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

		[MonoPInvokeCallback(typeof(OnSessionInviteAcceptedCallbackInternal))]
		public static void EntryPoint(ref SessionInviteAcceptedCallbackInfoInternal data)
		{
			OnSessionInviteAcceptedCallback callback;
			SessionInviteAcceptedCallbackInfo callbackInfo;
			if (Helper.TryGetCallback(ref data, out callback, out callbackInfo))
			{
				callback(ref callbackInfo);
			}
		}
	}
}
