using System;

namespace Epic.OnlineServices.Friends
{
	internal static class OnBlockedUsersUpdateCallbackInternalImplementation
	{
		private static OnBlockedUsersUpdateCallbackInternal s_Delegate;

		public static OnBlockedUsersUpdateCallbackInternal Delegate => null;

		/// <summary>
		/// The attribute lets native code call back into this static method under IL2CPP.
		/// </summary>
		[MonoPInvokeCallback(typeof(OnBlockedUsersUpdateCallbackInternal))]
		public static void EntryPoint(ref OnBlockedUsersUpdateInfoInternal data)
		{
		}
	}
}
