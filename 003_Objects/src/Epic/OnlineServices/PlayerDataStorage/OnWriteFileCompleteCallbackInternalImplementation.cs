using System;
using Epic.OnlineServices.Platform;

namespace Epic.OnlineServices.PlayerDataStorage
{
	internal static class OnWriteFileCompleteCallbackInternalImplementation
	{
		private static OnWriteFileCompleteCallbackInternal s_Delegate;

		public static OnWriteFileCompleteCallbackInternal Delegate => default(OnWriteFileCompleteCallbackInternal);

		[AOT.MonoPInvokeCallback(typeof(OnWriteFileCompleteCallbackInternal))]
		public static void EntryPoint(ref WriteFileCallbackInfoInternal data)
		{
		}
	}
}
