using System;
using Epic.OnlineServices.Platform;

namespace Epic.OnlineServices.PlayerDataStorage
{
	internal static class OnWriteFileDataCallbackInternalImplementation
	{
		private static OnWriteFileDataCallbackInternal s_Delegate;

		public static OnWriteFileDataCallbackInternal Delegate => default(OnWriteFileDataCallbackInternal);

		[AOT.MonoPInvokeCallback(typeof(OnWriteFileDataCallbackInternal))]
		public static WriteResult EntryPoint(ref WriteFileDataCallbackInfoInternal data, IntPtr outDataBuffer, out uint outDataWritten)
		{
			// C# requires both out parameters to be assigned on every path before returning to
			// native code.
			outDataWritten = default(uint);
			return default(WriteResult);
		}
	}
}
