/*
 * Bridges native reject-invite completions to managed code. A single cached delegate points at
 * EntryPoint, which converts the native info and invokes the managed callback.
 */
using System;

namespace Epic.OnlineServices.Friends
{
	internal static class OnRejectInviteCallbackInternalImplementation
	{
		/// <summary>
		/// The static field holds the delegate, so repeated reads reuse it.
		/// </summary>
		private static OnRejectInviteCallbackInternal s_Delegate;

		public static OnRejectInviteCallbackInternal Delegate
		{
			get
			{
				if (s_Delegate == null)
				{
					s_Delegate = new OnRejectInviteCallbackInternal(EntryPoint);
				}
				return s_Delegate;
			}
		}

		[MonoPInvokeCallback(typeof(OnRejectInviteCallbackInternal))]
		public static void EntryPoint(ref RejectInviteCallbackInfoInternal data)
		{
			OnRejectInviteCallback callback;
			RejectInviteCallbackInfo callbackInfo;
			// This uses the same TryGetAndRemoveCallback lookup as the accept and send entry
			// points.
			if (Helper.TryGetAndRemoveCallback(ref data, out callback, out callbackInfo))
			{
				callback(ref callbackInfo);
			}
		}
	}
}
