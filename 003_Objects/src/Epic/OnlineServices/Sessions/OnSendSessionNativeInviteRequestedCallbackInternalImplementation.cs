/*
 * Forwards native send-native-invite requests to the managed handler through the cached Delegate
 * and EntryPoint; EntryPoint looks the handler up with TryGetCallback, not the
 * TryGetAndRemoveCallback used by the completion bridges.
 */
using System;

namespace Epic.OnlineServices.Sessions
{
	internal static class OnSendSessionNativeInviteRequestedCallbackInternalImplementation
	{
		private static OnSendSessionNativeInviteRequestedCallbackInternal s_Delegate;

		public static OnSendSessionNativeInviteRequestedCallbackInternal Delegate
		{
			get
			{
				if (s_Delegate == null)
				{
					// The static field keeps this delegate reachable for as long as native code
					// may still call it.
					s_Delegate = EntryPoint;
				}

				return s_Delegate;
			}
		}

		[MonoPInvokeCallback(typeof(OnSendSessionNativeInviteRequestedCallbackInternal))]
		public static void EntryPoint(ref SendSessionNativeInviteRequestedCallbackInfoInternal data)
		{
			OnSendSessionNativeInviteRequestedCallback callback;
			SendSessionNativeInviteRequestedCallbackInfo callbackInfo;
			if (Helper.TryGetCallback(ref data, out callback, out callbackInfo))
			{
				callback(ref callbackInfo);
			}
		}
	}
}
