/*
 * Holds the static delegate that native code calls when a file write completes. The delegate is
 * built on first access and reused. EntryPoint converts the native info and calls the registered
 * handler.
 */
using System;
using Epic.OnlineServices.Platform;

namespace Epic.OnlineServices.PlayerDataStorage
{
	internal static class OnWriteFileCompleteCallbackInternalImplementation
	{
		private static OnWriteFileCompleteCallbackInternal s_Delegate;

		public static OnWriteFileCompleteCallbackInternal Delegate
		{
			get
			{
				if (s_Delegate == null)
				{
					s_Delegate = new OnWriteFileCompleteCallbackInternal(EntryPoint);
				}
				return s_Delegate;
			}
		}

		[AOT.MonoPInvokeCallback(typeof(OnWriteFileCompleteCallbackInternal))]
		public static void EntryPoint(ref WriteFileCallbackInfoInternal data)
		{
			OnWriteFileCompleteCallback callback;
			WriteFileCallbackInfo callbackInfo;
			// The handler is removed as it is fetched, so only one invocation reaches it. If none
			// is found, nothing runs.
			if (Helper.TryGetAndRemoveCallback(ref data, out callback, out callbackInfo))
			{
				callback(ref callbackInfo);
			}
		}
	}
}
