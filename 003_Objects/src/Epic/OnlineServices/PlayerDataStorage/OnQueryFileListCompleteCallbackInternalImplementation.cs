/*
 * Connects native file-list query completion to managed code. A single delegate over EntryPoint is
 * built on first request and cached statically, so native code always gets the same reachable
 * instance. EntryPoint converts the native info, then finds and calls the matching handler.
 */
using System;
using Epic.OnlineServices.Platform;

namespace Epic.OnlineServices.PlayerDataStorage
{
	internal static class OnQueryFileListCompleteCallbackInternalImplementation
	{
		private static OnQueryFileListCompleteCallbackInternal s_Delegate;

		public static OnQueryFileListCompleteCallbackInternal Delegate
		{
			get
			{
				if (s_Delegate == null)
				{
					s_Delegate = new OnQueryFileListCompleteCallbackInternal(EntryPoint);
				}
				return s_Delegate;
			}
		}

		[AOT.MonoPInvokeCallback(typeof(OnQueryFileListCompleteCallbackInternal))]
		public static void EntryPoint(ref QueryFileListCallbackInfoInternal data)
		{
			OnQueryFileListCompleteCallback callback;
			QueryFileListCallbackInfo callbackInfo;
			// Retrieval also unregisters the handler. Without a match, EntryPoint returns without
			// calling anything.
			if (Helper.TryGetAndRemoveCallback(ref data, out callback, out callbackInfo))
			{
				callback(ref callbackInfo);
			}
		}
	}
}
