using System;

namespace Epic.OnlineServices.Connect
{
	internal static class OnVerifyIdTokenCallbackInternalImplementation
	{
		private static OnVerifyIdTokenCallbackInternal s_Delegate;
		public static OnVerifyIdTokenCallbackInternal Delegate => default(OnVerifyIdTokenCallbackInternal);
		/// <summary>
		/// Native code calls this static method directly, so IL2CPP builds need this attribute on
		/// it.
		/// </summary>
		[MonoPInvokeCallback(typeof(OnVerifyIdTokenCallbackInternal))]
		public static void EntryPoint(ref VerifyIdTokenCallbackInfoInternal data)
		{
		}
	}
}
