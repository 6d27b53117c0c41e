using System;

namespace Epic.OnlineServices.Connect
{
	internal static class OnCreateDeviceIdCallbackInternalImplementation
	{
		private static OnCreateDeviceIdCallbackInternal s_Delegate;
		public static OnCreateDeviceIdCallbackInternal Delegate => default(OnCreateDeviceIdCallbackInternal);
		/// <summary>
		/// Native code calls this static method directly, so under IL2CPP it needs this attribute.
		/// </summary>
		[MonoPInvokeCallback(typeof(OnCreateDeviceIdCallbackInternal))]
		public static void EntryPoint(ref CreateDeviceIdCallbackInfoInternal data)
		{
		}
	}
}
