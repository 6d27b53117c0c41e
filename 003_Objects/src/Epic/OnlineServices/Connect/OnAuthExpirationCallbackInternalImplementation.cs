/*
 * Routes native auth-expiration notifications to the managed callback, which runs only when
 * Helper.TryGetCallback finds it and fills the converted info.
 */
using System;

namespace Epic.OnlineServices.Connect
{
	internal static class OnAuthExpirationCallbackInternalImplementation
	{
		/// <summary>
		/// Static, so one delegate instance stays reachable for as long as native code may call it.
		/// </summary>
		private static OnAuthExpirationCallbackInternal s_Delegate;
		public static OnAuthExpirationCallbackInternal Delegate
		{
			get
			{
				if (s_Delegate == null)
				{
					s_Delegate = new OnAuthExpirationCallbackInternal(EntryPoint);
				}
				return s_Delegate;
			}
		}
		[MonoPInvokeCallback(typeof(OnAuthExpirationCallbackInternal))]
		public static void EntryPoint(ref AuthExpirationCallbackInfoInternal data)
		{
			OnAuthExpirationCallback callback;
			AuthExpirationCallbackInfo callbackInfo;
			if (Helper.TryGetCallback(ref data, out callback, out callbackInfo))
			{
				callback(ref callbackInfo);
			}
		}
	}
}
