using System;

namespace Epic.OnlineServices.Connect
{
	internal static class OnLogoutCallbackInternalImplementation
	{
		private static OnLogoutCallbackInternal s_Delegate;
		public static OnLogoutCallbackInternal Delegate => default(OnLogoutCallbackInternal);
		/// <summary>
		/// Under IL2CPP, only static methods marked like this can be called from native code.
		/// </summary>
		[MonoPInvokeCallback(typeof(OnLogoutCallbackInternal))]
		public static void EntryPoint(ref LogoutCallbackInfoInternal data)
		{
		}
	}
}
