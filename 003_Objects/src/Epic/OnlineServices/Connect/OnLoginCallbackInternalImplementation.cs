/*
 * Hands native login completions to the managed callback: the cached Delegate points at
 * EntryPoint, which converts the data and calls the callback it finds.
 */
using System;

namespace Epic.OnlineServices.Connect
{
	internal static class OnLoginCallbackInternalImplementation
	{
		private static OnLoginCallbackInternal s_Delegate;
		public static OnLoginCallbackInternal Delegate
		{
			get
			{
				if (s_Delegate == null)
				{
					s_Delegate = new OnLoginCallbackInternal(EntryPoint);
				}
				return s_Delegate;
			}
		}
		[MonoPInvokeCallback(typeof(OnLoginCallbackInternal))]
		public static void EntryPoint(ref LoginCallbackInfoInternal data)
		{
			OnLoginCallback callback;
			LoginCallbackInfo callbackInfo;
			// A failed lookup leaves the callback uncalled.
			if (Helper.TryGetAndRemoveCallback(ref data, out callback, out callbackInfo))
			{
				callback(ref callbackInfo);
			}
		}
	}
}
