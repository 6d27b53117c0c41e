using System;

namespace Epic.OnlineServices.Connect
{
	internal static class OnLoginCallbackInternalImplementation
	{
		private static OnLoginCallbackInternal s_Delegate;
		public static OnLoginCallbackInternal Delegate => default(OnLoginCallbackInternal);
		/// <summary>
		/// Keep this method static and attributed so native code can call it under IL2CPP.
		/// </summary>
		[MonoPInvokeCallback(typeof(OnLoginCallbackInternal))]
		public static void EntryPoint(ref LoginCallbackInfoInternal data)
		{
		}
	}
}
