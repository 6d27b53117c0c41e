using System;
using Epic.OnlineServices.Platform;

namespace Epic.OnlineServices.PlayerDataStorage
{
	internal static class OnReadFileDataCallbackInternalImplementation
	{
		private static OnReadFileDataCallbackInternal s_Delegate;

		public static OnReadFileDataCallbackInternal Delegate => default(OnReadFileDataCallbackInternal);

		/// <summary>
		/// The data arrives by reference to the native struct, and the result goes back to the
		/// native caller.
		/// </summary>
		[AOT.MonoPInvokeCallback(typeof(OnReadFileDataCallbackInternal))]
		public static ReadResult EntryPoint(ref ReadFileDataCallbackInfoInternal data)
		{
			return default(ReadResult);
		}
	}
}
