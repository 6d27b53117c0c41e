using System;
using Epic.OnlineServices.Platform;

namespace Epic.OnlineServices.PlayerDataStorage
{
	internal static class OnQueryFileCompleteCallbackInternalImplementation
	{
		private static OnQueryFileCompleteCallbackInternal s_Delegate;

		public static OnQueryFileCompleteCallbackInternal Delegate => default(OnQueryFileCompleteCallbackInternal);

		/// <summary>
		/// Under IL2CPP, a native callback must target a static method carrying this attribute.
		/// </summary>
		[AOT.MonoPInvokeCallback(typeof(OnQueryFileCompleteCallbackInternal))]
		public static void EntryPoint(ref QueryFileCallbackInfoInternal data)
		{
		}
	}
}
