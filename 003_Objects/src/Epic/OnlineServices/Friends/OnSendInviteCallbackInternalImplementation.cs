/*
 * Bridges native send-invite completions to managed code. Delegate lazily wraps EntryPoint, which
 * converts the native info and runs the stored managed callback.
 */
using System;

namespace Epic.OnlineServices.Friends
{
	internal static class OnSendInviteCallbackInternalImplementation
	{
		/// <summary>
		/// Assigned once on first access and returned thereafter.
		/// </summary>
		private static OnSendInviteCallbackInternal s_Delegate;

		public static OnSendInviteCallbackInternal Delegate
		{
			get
			{
				if (s_Delegate == null)
				{
					s_Delegate = new OnSendInviteCallbackInternal(EntryPoint);
				}
				return s_Delegate;
			}
		}

		[MonoPInvokeCallback(typeof(OnSendInviteCallbackInternal))]
		public static void EntryPoint(ref SendInviteCallbackInfoInternal data)
		{
			OnSendInviteCallback callback;
			SendInviteCallbackInfo callbackInfo;
			// The callback runs only when the lookup succeeds.
			if (Helper.TryGetAndRemoveCallback(ref data, out callback, out callbackInfo))
			{
				callback(ref callbackInfo);
			}
		}
	}
}
