using System;
using Epic.OnlineServices.Platform;

namespace Epic.OnlineServices.PlayerDataStorage
{
	internal static class OnDuplicateFileCompleteCallbackInternalImplementation
	{
		private static OnDuplicateFileCompleteCallbackInternal s_Delegate;

		public static OnDuplicateFileCompleteCallbackInternal Delegate => default(OnDuplicateFileCompleteCallbackInternal);

		/// <summary>
		/// Native code can only reach this method under IL2CPP because it is static and marked.
		/// </summary>
		[AOT.MonoPInvokeCallback(typeof(OnDuplicateFileCompleteCallbackInternal))]
		public static void EntryPoint(ref DuplicateFileCallbackInfoInternal data)
		{
		}
	}
}
