/*
 * Routes a native reject-invite completion into managed code; Delegate returns the cached
 * EntryPoint delegate, and EntryPoint takes and removes the matching handler and its converted
 * result, calling the handler only if one was found.
 */
using System;

namespace Epic.OnlineServices.Sessions
{
	internal static class OnRejectInviteCallbackInternalImplementation
	{
		private static OnRejectInviteCallbackInternal s_Delegate;

		public static OnRejectInviteCallbackInternal Delegate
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

		[MonoPInvokeCallback(typeof(OnRejectInviteCallbackInternal))]
		public static void EntryPoint(ref RejectInviteCallbackInfoInternal data)
		{
			OnRejectInviteCallback callback;
			RejectInviteCallbackInfo callbackInfo;
			if (Helper.TryGetAndRemoveCallback(ref data, out callback, out callbackInfo))
			{
				callback(ref callbackInfo);
			}
		}
	}
}
