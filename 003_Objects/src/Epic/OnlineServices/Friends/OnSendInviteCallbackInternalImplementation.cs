using System;

namespace Epic.OnlineServices.Friends
{
	internal static class OnSendInviteCallbackInternalImplementation
	{
		private static OnSendInviteCallbackInternal s_Delegate;

		public static OnSendInviteCallbackInternal Delegate => null;

		/// <summary>
		/// This attribute is required for IL2CPP to hand this static method to native code.
		/// </summary>
		[MonoPInvokeCallback(typeof(OnSendInviteCallbackInternal))]
		public static void EntryPoint(ref SendInviteCallbackInfoInternal data)
		{
		}
	}
}
