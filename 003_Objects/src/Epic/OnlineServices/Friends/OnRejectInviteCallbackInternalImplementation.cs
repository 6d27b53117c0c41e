using System;

namespace Epic.OnlineServices.Friends
{
	internal static class OnRejectInviteCallbackInternalImplementation
	{
		private static OnRejectInviteCallbackInternal s_Delegate;

		public static OnRejectInviteCallbackInternal Delegate => null;

		/// <summary>
		/// Under IL2CPP, native code can call only static methods tagged like this.
		/// </summary>
		[MonoPInvokeCallback(typeof(OnRejectInviteCallbackInternal))]
		public static void EntryPoint(ref RejectInviteCallbackInfoInternal data)
		{
		}
	}
}
