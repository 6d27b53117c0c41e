using System;

namespace Epic.OnlineServices.Friends
{
	internal static class OnAcceptInviteCallbackInternalImplementation
	{
		private static OnAcceptInviteCallbackInternal s_Delegate;

		public static OnAcceptInviteCallbackInternal Delegate => null;

		/// <summary>
		/// IL2CPP needs this attribute so native code can call this static method.
		/// </summary>
		[MonoPInvokeCallback(typeof(OnAcceptInviteCallbackInternal))]
		public static void EntryPoint(ref AcceptInviteCallbackInfoInternal data)
		{
		}
	}
}
