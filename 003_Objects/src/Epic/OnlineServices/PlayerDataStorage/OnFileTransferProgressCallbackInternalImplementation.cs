/*
 * Routes native transfer-progress calls to a managed handler through one lazily created,
 * statically held delegate. Unlike the completion bridges, EntryPoint looks the handler up without
 * removing it.
 */
using System;
using Epic.OnlineServices.Platform;

namespace Epic.OnlineServices.PlayerDataStorage
{
	internal static class OnFileTransferProgressCallbackInternalImplementation
	{
		private static OnFileTransferProgressCallbackInternal s_Delegate;

		public static OnFileTransferProgressCallbackInternal Delegate
		{
			get
			{
				if (s_Delegate == null)
				{
					s_Delegate = new OnFileTransferProgressCallbackInternal(EntryPoint);
				}
				return s_Delegate;
			}
		}

		[AOT.MonoPInvokeCallback(typeof(OnFileTransferProgressCallbackInternal))]
		public static void EntryPoint(ref FileTransferProgressCallbackInfoInternal data)
		{
			OnFileTransferProgressCallback callback;
			FileTransferProgressCallbackInfo callbackInfo;
			// The handler stays registered, so later progress reports for the same request can
			// reach it again. A failed lookup skips the call.
			if (Helper.TryGetCallback(ref data, out callback, out callbackInfo))
			{
				callback(ref callbackInfo);
			}
		}
	}
}
