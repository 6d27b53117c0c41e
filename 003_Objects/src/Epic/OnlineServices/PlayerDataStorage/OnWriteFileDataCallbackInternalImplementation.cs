/*
 * Lets a managed handler supply each chunk of a file write to a native buffer. The cached
 * delegate's EntryPoint keeps the handler registered, copies the chunk the handler returns into
 * outDataBuffer, and reports how many bytes it copied.
 */
using System;
using Epic.OnlineServices.Platform;

namespace Epic.OnlineServices.PlayerDataStorage
{
	internal static class OnWriteFileDataCallbackInternalImplementation
	{
		private static OnWriteFileDataCallbackInternal s_Delegate;

		public static OnWriteFileDataCallbackInternal Delegate
		{
			get
			{
				if (s_Delegate == null)
				{
					s_Delegate = new OnWriteFileDataCallbackInternal(EntryPoint);
				}
				return s_Delegate;
			}
		}

		[AOT.MonoPInvokeCallback(typeof(OnWriteFileDataCallbackInternal))]
		public static WriteResult EntryPoint(ref WriteFileDataCallbackInfoInternal data, IntPtr outDataBuffer, out uint outDataWritten)
		{
			// Zeroed first, so native code reads 0 bytes written when no handler is found.
			outDataWritten = default(uint);
			OnWriteFileDataCallback callback;
			WriteFileDataCallbackInfo callbackInfo;
			if (Helper.TryGetCallback(ref data, out callback, out callbackInfo))
			{
				WriteResult result = callback(ref callbackInfo, out ArraySegment<byte> chunk);
				// The chunk goes into the native buffer, up to the room the buffer has.
				int length = (int)Math.Min((uint)chunk.Count, callbackInfo.DataBufferLengthBytes);
				// A default ArraySegment has Count 0 and a null Array, so this check skips
				// Marshal.Copy for it. For example, a 5000-byte chunk with DataBufferLengthBytes
				// 4096 copies 4096 bytes and reports 4096.
				if (length > 0)
				{
					System.Runtime.InteropServices.Marshal.Copy(chunk.Array, chunk.Offset, outDataBuffer, length);
				}
				outDataWritten = (uint)length;
				return result;
			}
			return default(WriteResult);
		}
	}
}
