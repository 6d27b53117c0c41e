/*
 * Managed wrapper around a native file-transfer request handle, built empty or from an existing
 * pointer. Release hands InnerHandle to the native release binding.
 */
using System;

namespace Epic.OnlineServices.PlayerDataStorage
{
	public sealed class PlayerDataStorageFileTransferRequest : Handle
	{
		public PlayerDataStorageFileTransferRequest()
		{
		}

		public PlayerDataStorageFileTransferRequest(IntPtr innerHandle)
			: base(innerHandle)
		{
		}

		public Result CancelRequest()
		{
			return Result.Success;
		}

		public Result GetFileRequestState()
		{
			return Result.Success;
		}

		public Result GetFilename(out Utf8String outStringBuffer)
		{
			outStringBuffer = null;
			return Result.Success;
		}

		public void Release()
		{
			Bindings.EOS_PlayerDataStorageFileTransferRequest_Release(InnerHandle);
		}
	}
}
