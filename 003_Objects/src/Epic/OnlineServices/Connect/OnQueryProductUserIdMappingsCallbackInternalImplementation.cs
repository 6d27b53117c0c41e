using System;

namespace Epic.OnlineServices.Connect
{
	internal static class OnQueryProductUserIdMappingsCallbackInternalImplementation
	{
		private static OnQueryProductUserIdMappingsCallbackInternal s_Delegate;
		public static OnQueryProductUserIdMappingsCallbackInternal Delegate => default(OnQueryProductUserIdMappingsCallbackInternal);
		/// <summary>
		/// Data is passed by ref, so the Internal struct layout must match native memory; the
		/// attribute permits IL2CPP calls.
		/// </summary>
		[MonoPInvokeCallback(typeof(OnQueryProductUserIdMappingsCallbackInternal))]
		public static void EntryPoint(ref QueryProductUserIdMappingsCallbackInfoInternal data)
		{
		}
	}
}
