/*
 * Routes native send-invite completions to managed code: the cached Delegate points at EntryPoint,
 * which takes and removes the pending handler plus converted info and invokes it when the lookup
 * succeeds.
 */
using System;

namespace Epic.OnlineServices.Sessions
{
	internal static class OnSendInviteCallbackInternalImplementation
	{
		private static OnSendInviteCallbackInternal s_Delegate;

		public static OnSendInviteCallbackInternal Delegate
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

		[MonoPInvokeCallback(typeof(OnSendInviteCallbackInternal))]
		public static void EntryPoint(ref SendInviteCallbackInfoInternal data)
		{
			OnSendInviteCallback callback;
			SendInviteCallbackInfo callbackInfo;
			if (Helper.TryGetAndRemoveCallback(ref data, out callback, out callbackInfo))
			{
				callback(ref callbackInfo);
			}
		}
	}
}
