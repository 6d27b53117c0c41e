/*
 * Supplies the cached delegate that native code calls when a file read finishes. The delegate is
 * created lazily and held statically. EntryPoint converts ReadFileCallbackInfoInternal and hands
 * the result to the handler registered for the read.
 */
using System;
using Epic.OnlineServices.Platform;

namespace Epic.OnlineServices.PlayerDataStorage
{
	internal static class OnReadFileCompleteCallbackInternalImplementation
	{
		private static OnReadFileCompleteCallbackInternal s_Delegate;

		public static OnReadFileCompleteCallbackInternal Delegate
		{
			get
			{
				if (s_Delegate == null)
				{
					s_Delegate = new OnReadFileCompleteCallbackInternal(EntryPoint);
				}
				return s_Delegate;
			}
		}

		[AOT.MonoPInvokeCallback(typeof(OnReadFileCompleteCallbackInternal))]
		public static void EntryPoint(ref ReadFileCallbackInfoInternal data)
		{
			OnReadFileCompleteCallback callback;
			ReadFileCallbackInfo callbackInfo;
			// The handler is fetched and removed together, so it fires once. An unmatched call is
			// dropped.
			if (Helper.TryGetAndRemoveCallback(ref data, out callback, out callbackInfo))
			{
				callback(ref callbackInfo);
			}
		}
	}
}
