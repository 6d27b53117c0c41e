/*
 * Delivers native invite-received events to managed code: Delegate lazily caches one delegate to
 * EntryPoint, which, unlike the accepted and rejected bridges, uses TryGetAndRemoveCallback to
 * obtain the handler and converted info before invoking it.
 */
using System;

namespace Epic.OnlineServices.Sessions
{
	internal static class OnSessionInviteReceivedCallbackInternalImplementation
	{
		private static OnSessionInviteReceivedCallbackInternal s_Delegate;

		public static OnSessionInviteReceivedCallbackInternal Delegate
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

		[MonoPInvokeCallback(typeof(OnSessionInviteReceivedCallbackInternal))]
		public static void EntryPoint(ref SessionInviteReceivedCallbackInfoInternal data)
		{
			OnSessionInviteReceivedCallback callback;
			SessionInviteReceivedCallbackInfo callbackInfo;
			if (Helper.TryGetAndRemoveCallback(ref data, out callback, out callbackInfo))
			{
				callback(ref callbackInfo);
			}
		}
	}
}
