/*
 * Delivers native logout completions to the managed callback; EntryPoint receives
 * LogoutCallbackInfoInternal, which the Helper lookup turns into LogoutCallbackInfo.
 */
using System;

namespace Epic.OnlineServices.Connect
{
	internal static class OnLogoutCallbackInternalImplementation
	{
		private static OnLogoutCallbackInternal s_Delegate;
		public static OnLogoutCallbackInternal Delegate
		{
			get
			{
				if (s_Delegate == null)
				{
					s_Delegate = new OnLogoutCallbackInternal(EntryPoint);
				}
				return s_Delegate;
			}
		}
		[MonoPInvokeCallback(typeof(OnLogoutCallbackInternal))]
		public static void EntryPoint(ref LogoutCallbackInfoInternal data)
		{
			OnLogoutCallback callback;
			LogoutCallbackInfo callbackInfo;
			// Nothing runs unless this lookup returns true.
			if (Helper.TryGetAndRemoveCallback(ref data, out callback, out callbackInfo))
			{
				callback(ref callbackInfo);
			}
		}
	}
}
