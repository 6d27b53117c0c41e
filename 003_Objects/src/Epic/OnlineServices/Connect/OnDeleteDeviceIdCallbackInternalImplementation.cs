using System;

namespace Epic.OnlineServices.Connect
{
	internal static class OnDeleteDeviceIdCallbackInternalImplementation
	{
		private static OnDeleteDeviceIdCallbackInternal s_Delegate;
		public static OnDeleteDeviceIdCallbackInternal Delegate => default(OnDeleteDeviceIdCallbackInternal);
		/// <summary>
		/// Under IL2CPP, native callbacks may only target static methods carrying this attribute.
		/// </summary>
		[MonoPInvokeCallback(typeof(OnDeleteDeviceIdCallbackInternal))]
		public static void EntryPoint(ref DeleteDeviceIdCallbackInfoInternal data)
		{
		}
	}
}
