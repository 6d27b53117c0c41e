using System;

namespace Epic.OnlineServices.Connect
{
	internal static class OnCreateUserCallbackInternalImplementation
	{
		private static OnCreateUserCallbackInternal s_Delegate;
		public static OnCreateUserCallbackInternal Delegate => default(OnCreateUserCallbackInternal);
		/// <summary>
		/// Keep this method static and attributed so ahead-of-time builds can call it from native
		/// code.
		/// </summary>
		[MonoPInvokeCallback(typeof(OnCreateUserCallbackInternal))]
		public static void EntryPoint(ref CreateUserCallbackInfoInternal data)
		{
		}
	}
}
