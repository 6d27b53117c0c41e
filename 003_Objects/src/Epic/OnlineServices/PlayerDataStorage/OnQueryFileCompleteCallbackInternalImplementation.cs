/*
 * Provides the static delegate that native code calls when a file query completes. It is created
 * on first access and kept alive in a static field. EntryPoint converts
 * QueryFileCallbackInfoInternal and runs the registered handler.
 */
using System;
using Epic.OnlineServices.Platform;

namespace Epic.OnlineServices.PlayerDataStorage
{
	internal static class OnQueryFileCompleteCallbackInternalImplementation
	{
		private static OnQueryFileCompleteCallbackInternal s_Delegate;

		public static OnQueryFileCompleteCallbackInternal Delegate
		{
			get
			{
				if (s_Delegate == null)
				{
					s_Delegate = new OnQueryFileCompleteCallbackInternal(EntryPoint);
				}
				return s_Delegate;
			}
		}

		[AOT.MonoPInvokeCallback(typeof(OnQueryFileCompleteCallbackInternal))]
		public static void EntryPoint(ref QueryFileCallbackInfoInternal data)
		{
			OnQueryFileCompleteCallback callback;
			QueryFileCallbackInfo callbackInfo;
			// The handler is removed on retrieval, so it runs only once. If none matches, nothing
			// happens.
			if (Helper.TryGetAndRemoveCallback(ref data, out callback, out callbackInfo))
			{
				callback(ref callbackInfo);
			}
		}
	}
}
