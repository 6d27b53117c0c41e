using System;
using Epic.OnlineServices.Platform;

namespace Epic.OnlineServices.PlayerDataStorage
{
	internal static class OnDeleteCacheCompleteCallbackInternalImplementation
	{
		private static OnDeleteCacheCompleteCallbackInternal s_Delegate;

		public static OnDeleteCacheCompleteCallbackInternal Delegate => default(OnDeleteCacheCompleteCallbackInternal);

		/// <summary>
		/// IL2CPP only lets native code call back into static methods marked with this attribute.
		/// </summary>
		[AOT.MonoPInvokeCallback(typeof(OnDeleteCacheCompleteCallbackInternal))]
		public static void EntryPoint(ref DeleteCacheCallbackInfoInternal data)
		{
		}
	}
}
