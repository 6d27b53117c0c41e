/*
 * Bridges native accept-invite completions to managed code. Native code is given Delegate, and
 * EntryPoint turns the native info into the managed callback info and runs the stored managed
 * callback.
 */
using System;

namespace Epic.OnlineServices.Friends
{
	internal static class OnAcceptInviteCallbackInternalImplementation
	{
		/// <summary>
		/// Kept in a static field, so one delegate instance stays reachable and the same instance
		/// is returned on every read.
		/// </summary>
		private static OnAcceptInviteCallbackInternal s_Delegate;

		public static OnAcceptInviteCallbackInternal Delegate
		{
			get
			{
				if (s_Delegate == null)
				{
					s_Delegate = new OnAcceptInviteCallbackInternal(EntryPoint);
				}
				return s_Delegate;
			}
		}

		[MonoPInvokeCallback(typeof(OnAcceptInviteCallbackInternal))]
		public static void EntryPoint(ref AcceptInviteCallbackInfoInternal data)
		{
			OnAcceptInviteCallback callback;
			AcceptInviteCallbackInfo callbackInfo;
			// The remove variant is used here; if no callback is found, nothing is invoked.
			if (Helper.TryGetAndRemoveCallback(ref data, out callback, out callbackInfo))
			{
				callback(ref callbackInfo);
			}
		}
	}
}
