/*
 * Holds a single cached delegate that native code calls when a file delete completes. The delegate
 * is created lazily and kept in a static field so it is not collected. EntryPoint turns the native
 * info into DeleteFileCallbackInfo and passes it to the registered handler.
 */
using System;
using Epic.OnlineServices.Platform;

namespace Epic.OnlineServices.PlayerDataStorage
{
	internal static class OnDeleteFileCompleteCallbackInternalImplementation
	{
		private static OnDeleteFileCompleteCallbackInternal s_Delegate;

		public static OnDeleteFileCompleteCallbackInternal Delegate
		{
			get
			{
				if (s_Delegate == null)
				{
					s_Delegate = new OnDeleteFileCompleteCallbackInternal(EntryPoint);
				}
				return s_Delegate;
			}
		}

		[AOT.MonoPInvokeCallback(typeof(OnDeleteFileCompleteCallbackInternal))]
		public static void EntryPoint(ref DeleteFileCallbackInfoInternal data)
		{
			OnDeleteFileCompleteCallback callback;
			DeleteFileCallbackInfo callbackInfo;
			// Fetching and removing the handler means a repeated call for the same request finds
			// nothing and does nothing.
			if (Helper.TryGetAndRemoveCallback(ref data, out callback, out callbackInfo))
			{
				callback(ref callbackInfo);
			}
		}
	}
}
