using System;

namespace Epic.OnlineServices.Connect
{
	internal static class OnLoginStatusChangedCallbackInternalImplementation
	{
		private static OnLoginStatusChangedCallbackInternal s_Delegate;
		public static OnLoginStatusChangedCallbackInternal Delegate => default(OnLoginStatusChangedCallbackInternal);
		/// <summary>
		/// Login status changes are reported from native code, so under IL2CPP this static method
		/// needs the attribute.
		/// </summary>
		[MonoPInvokeCallback(typeof(OnLoginStatusChangedCallbackInternal))]
		public static void EntryPoint(ref LoginStatusChangedCallbackInfoInternal data)
		{
		}
	}
}
