using System;
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.PlayerDataStorage
{
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnDeleteCacheCompleteCallbackInternal(ref DeleteCacheCallbackInfoInternal data);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnDeleteFileCompleteCallbackInternal(ref DeleteFileCallbackInfoInternal data);

	internal struct DeleteFileCallbackInfoInternal : ICallbackInfoInternal
	{
		private CompletionInfoHeader m_Header;

		public IntPtr ClientDataPointer => m_Header.ClientData;
	}

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnDuplicateFileCompleteCallbackInternal(ref DuplicateFileCallbackInfoInternal data);

	internal struct DuplicateFileCallbackInfoInternal : ICallbackInfoInternal
	{
		private CompletionInfoHeader m_Header;

		public IntPtr ClientDataPointer => m_Header.ClientData;
	}

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnFileTransferProgressCallbackInternal(ref FileTransferProgressCallbackInfoInternal data);

	internal struct FileTransferProgressCallbackInfoInternal : ICallbackInfoInternal
	{
		private NotificationInfoHeader m_Header;

		public IntPtr ClientDataPointer => m_Header.ClientData;
	}

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnQueryFileCompleteCallbackInternal(ref QueryFileCallbackInfoInternal data);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnQueryFileListCompleteCallbackInternal(ref QueryFileListCallbackInfoInternal data);

	internal struct QueryFileListCallbackInfoInternal : ICallbackInfoInternal
	{
		private CompletionInfoHeader m_Header;

		public IntPtr ClientDataPointer => m_Header.ClientData;
	}

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnReadFileCompleteCallbackInternal(ref ReadFileCallbackInfoInternal data);

	internal struct ReadFileCallbackInfoInternal : ICallbackInfoInternal
	{
		private CompletionInfoHeader m_Header;

		public IntPtr ClientDataPointer => m_Header.ClientData;
	}

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate ReadResult OnReadFileDataCallbackInternal(ref ReadFileDataCallbackInfoInternal data);

	internal struct ReadFileDataCallbackInfoInternal : ICallbackInfoInternal
	{
		private NotificationInfoHeader m_Header;

		public IntPtr ClientDataPointer => m_Header.ClientData;
	}

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnWriteFileCompleteCallbackInternal(ref WriteFileCallbackInfoInternal data);

	internal struct WriteFileCallbackInfoInternal : ICallbackInfoInternal
	{
		private CompletionInfoHeader m_Header;

		public IntPtr ClientDataPointer => m_Header.ClientData;
	}

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate WriteResult OnWriteFileDataCallbackInternal(ref WriteFileDataCallbackInfoInternal data, IntPtr outDataBuffer, out uint outDataWritten);

	internal struct WriteFileDataCallbackInfoInternal : ICallbackInfoInternal
	{
		private NotificationInfoHeader m_Header;

		public IntPtr ClientDataPointer => m_Header.ClientData;
	}
}
