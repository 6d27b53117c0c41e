using System;

namespace Epic.OnlineServices.Connect
{
	internal static class OnAuthExpirationCallbackInternalImplementation
	{
		private static OnAuthExpirationCallbackInternal s_Delegate;
		public static OnAuthExpirationCallbackInternal Delegate => default(OnAuthExpirationCallbackInternal);
		/// <summary>
		/// Under ahead-of-time builds such as IL2CPP, native code can only call static methods
		/// marked this way.
		/// </summary>
		[MonoPInvokeCallback(typeof(OnAuthExpirationCallbackInternal))]
		public static void EntryPoint(ref AuthExpirationCallbackInfoInternal data)
		{
		}
	}
}
