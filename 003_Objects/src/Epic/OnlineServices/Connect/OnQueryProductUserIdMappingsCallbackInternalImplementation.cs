/*
 * Carries native product-user-ID mapping query completions into managed code via a delegate that
 * is created on first use and then returned unchanged on every later access.
 */
using System;

namespace Epic.OnlineServices.Connect
{
	internal static class OnQueryProductUserIdMappingsCallbackInternalImplementation
	{
		private static OnQueryProductUserIdMappingsCallbackInternal s_Delegate;
		public static OnQueryProductUserIdMappingsCallbackInternal Delegate
		{
			get
			{
				if (s_Delegate == null)
				{
					s_Delegate = new OnQueryProductUserIdMappingsCallbackInternal(EntryPoint);
				}
				return s_Delegate;
			}
		}
		[MonoPInvokeCallback(typeof(OnQueryProductUserIdMappingsCallbackInternal))]
		public static void EntryPoint(ref QueryProductUserIdMappingsCallbackInfoInternal data)
		{
			OnQueryProductUserIdMappingsCallback callback;
			QueryProductUserIdMappingsCallbackInfo callbackInfo;
			// Converts the data and finds the callback in one step; the callback runs only on
			// success.
			if (Helper.TryGetAndRemoveCallback(ref data, out callback, out callbackInfo))
			{
				callback(ref callbackInfo);
			}
		}
	}
}
