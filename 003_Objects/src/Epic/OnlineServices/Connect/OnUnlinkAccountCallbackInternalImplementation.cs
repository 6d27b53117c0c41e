using System;

namespace Epic.OnlineServices.Connect
{
	internal static class OnUnlinkAccountCallbackInternalImplementation
	{
		private static OnUnlinkAccountCallbackInternal s_Delegate;
		public static OnUnlinkAccountCallbackInternal Delegate => default(OnUnlinkAccountCallbackInternal);
		/// <summary>
		/// Under ahead-of-time builds, native code can only reach static methods marked this way.
		/// </summary>
		[MonoPInvokeCallback(typeof(OnUnlinkAccountCallbackInternal))]
		public static void EntryPoint(ref UnlinkAccountCallbackInfoInternal data)
		{
		}
	}
}
