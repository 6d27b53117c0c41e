/*
 * Bridges native duplicate-file completion to managed code. A delegate wrapping EntryPoint is made
 * on first use and then reused, so each caller receives the same instance. EntryPoint converts the
 * native info and calls the handler that was registered for the request.
 */
using System;
using Epic.OnlineServices.Platform;

namespace Epic.OnlineServices.PlayerDataStorage
{
	internal static class OnDuplicateFileCompleteCallbackInternalImplementation
	{
		private static OnDuplicateFileCompleteCallbackInternal s_Delegate;

		public static OnDuplicateFileCompleteCallbackInternal Delegate
		{
			get
			{
				if (s_Delegate == null)
				{
					s_Delegate = new OnDuplicateFileCompleteCallbackInternal(EntryPoint);
				}
				return s_Delegate;
			}
		}

		[AOT.MonoPInvokeCallback(typeof(OnDuplicateFileCompleteCallbackInternal))]
		public static void EntryPoint(ref DuplicateFileCallbackInfoInternal data)
		{
			OnDuplicateFileCompleteCallback callback;
			DuplicateFileCallbackInfo callbackInfo;
			// The handler is looked up and removed in one step. When the lookup fails, the call is
			// ignored and no exception is raised.
			if (Helper.TryGetAndRemoveCallback(ref data, out callback, out callbackInfo))
			{
				callback(ref callbackInfo);
			}
		}
	}
}
