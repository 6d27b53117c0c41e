/*
 * Passes native read-data calls to a managed handler and returns that handler's ReadResult to
 * native code. The delegate is cached statically after first use. The handler is looked up without
 * removal, so it can serve every chunk of the same read.
 */
using System;
using Epic.OnlineServices.Platform;

namespace Epic.OnlineServices.PlayerDataStorage
{
	internal static class OnReadFileDataCallbackInternalImplementation
	{
		private static OnReadFileDataCallbackInternal s_Delegate;

		public static OnReadFileDataCallbackInternal Delegate
		{
			get
			{
				if (s_Delegate == null)
				{
					s_Delegate = new OnReadFileDataCallbackInternal(EntryPoint);
				}
				return s_Delegate;
			}
		}

		[AOT.MonoPInvokeCallback(typeof(OnReadFileDataCallbackInternal))]
		public static ReadResult EntryPoint(ref ReadFileDataCallbackInfoInternal data)
		{
			OnReadFileDataCallback callback;
			ReadFileDataCallbackInfo callbackInfo;
			if (Helper.TryGetCallback(ref data, out callback, out callbackInfo))
			{
				return callback(ref callbackInfo);
			}
			// With no registered handler, the native side receives the zero value of ReadResult.
			return default(ReadResult);
		}
	}
}
