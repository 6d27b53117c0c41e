/*
 * Routes native verify-ID-token completions to the managed callback through a cached delegate
 * whose EntryPoint performs the Helper lookup and conversion.
 */
using System;

namespace Epic.OnlineServices.Connect
{
	internal static class OnVerifyIdTokenCallbackInternalImplementation
	{
		private static OnVerifyIdTokenCallbackInternal s_Delegate;
		public static OnVerifyIdTokenCallbackInternal Delegate
		{
			get
			{
				if (s_Delegate == null)
				{
					s_Delegate = new OnVerifyIdTokenCallbackInternal(EntryPoint);
				}
				return s_Delegate;
			}
		}
		[MonoPInvokeCallback(typeof(OnVerifyIdTokenCallbackInternal))]
		public static void EntryPoint(ref VerifyIdTokenCallbackInfoInternal data)
		{
			OnVerifyIdTokenCallback callback;
			VerifyIdTokenCallbackInfo callbackInfo;
			// The callback is invoked only when this returns true.
			if (Helper.TryGetAndRemoveCallback(ref data, out callback, out callbackInfo))
			{
				callback(ref callbackInfo);
			}
		}
	}
}
