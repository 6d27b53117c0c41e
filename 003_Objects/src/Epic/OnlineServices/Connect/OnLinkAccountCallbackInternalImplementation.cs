using System;

namespace Epic.OnlineServices.Connect
{
	internal static class OnLinkAccountCallbackInternalImplementation
	{
		private static OnLinkAccountCallbackInternal s_Delegate;
		public static OnLinkAccountCallbackInternal Delegate => default(OnLinkAccountCallbackInternal);
		/// <summary>
		/// Native code invokes this static method directly; IL2CPP builds need the attribute to
		/// allow it.
		/// </summary>
		[MonoPInvokeCallback(typeof(OnLinkAccountCallbackInternal))]
		public static void EntryPoint(ref LinkAccountCallbackInfoInternal data)
		{
		}
	}
}
