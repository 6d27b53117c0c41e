/*
 * Declares the player data storage callbacks. Each is a public delegate over a public info struct,
 * paired with an internal Cdecl delegate that native code invokes with an internal struct
 * mirroring the native layout; that struct's Get builds the public one. Delete, duplicate, query
 * list, read and write completions carry a result from a CompletionInfoHeader. Progress and the
 * per-chunk read and write callbacks are notifications with a NotificationInfoHeader and no
 * result, so their GetResultCode returns null. The per-chunk callbacks also return a ReadResult or
 * WriteResult back across the same call.
 */
using System;
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.PlayerDataStorage
{
	/// <summary>
	/// Managed handler for a finished cache delete, given its info by ref.
	/// </summary>
	public delegate void OnDeleteCacheCompleteCallback(ref DeleteCacheCallbackInfo data);

	/// <summary>
	/// Cdecl is the convention native code uses to call this pointer.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnDeleteCacheCompleteCallbackInternal(ref DeleteCacheCallbackInfoInternal data);

	public delegate void OnDeleteFileCompleteCallback(ref DeleteFileCallbackInfo data);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnDeleteFileCompleteCallbackInternal(ref DeleteFileCallbackInfoInternal data);

	/// <summary>
	/// Header only: a delete reports nothing beyond its result and local user.
	/// </summary>
	internal struct DeleteFileCallbackInfoInternal : ICallbackInfoInternal, IGettable<DeleteFileCallbackInfo>
	{
		private CompletionInfoHeader m_Header;

		public IntPtr ClientDataPointer => m_Header.ClientData;

		public void Get(out DeleteFileCallbackInfo other)
		{
			// The completion header gives the result code, client data and local user in one call.
			m_Header.Get(out Result resultCode, out object clientData, out ProductUserId localUserId);
			other = new DeleteFileCallbackInfo { ResultCode = resultCode, ClientData = clientData, LocalUserId = localUserId };
		}
	}

	public delegate void OnDuplicateFileCompleteCallback(ref DuplicateFileCallbackInfo data);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnDuplicateFileCompleteCallbackInternal(ref DuplicateFileCallbackInfoInternal data);

	/// <summary>
	/// Same header-only shape as the delete info.
	/// </summary>
	internal struct DuplicateFileCallbackInfoInternal : ICallbackInfoInternal, IGettable<DuplicateFileCallbackInfo>
	{
		private CompletionInfoHeader m_Header;

		public IntPtr ClientDataPointer => m_Header.ClientData;

		public void Get(out DuplicateFileCallbackInfo other)
		{
			m_Header.Get(out Result resultCode, out object clientData, out ProductUserId localUserId);
			// The three header values are copied straight into the public info.
			other = new DuplicateFileCallbackInfo { ResultCode = resultCode, ClientData = clientData, LocalUserId = localUserId };
		}
	}

	public delegate void OnFileTransferProgressCallback(ref FileTransferProgressCallbackInfo data);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnFileTransferProgressCallbackInternal(ref FileTransferProgressCallbackInfoInternal data);

	/// <summary>
	/// After the header, as the native struct lays it out: the file's name, the bytes moved so far and the file's size.
	/// </summary>
	internal struct FileTransferProgressCallbackInfoInternal : ICallbackInfoInternal, IGettable<FileTransferProgressCallbackInfo>
	{
		private NotificationInfoHeader m_Header;

		/// <summary>
		/// Native pointer to the file name, turned into a Utf8String by Helper.Get.
		/// </summary>
		private IntPtr m_Filename;

		/// <summary>
		/// Byte counts are uint, so a file of up to 4,294,967,295 bytes fits.
		/// </summary>
		private uint m_BytesTransferred;

		private uint m_TotalFileSizeBytes;

		public IntPtr ClientDataPointer => m_Header.ClientData;

		public void Get(out FileTransferProgressCallbackInfo other)
		{
			m_Header.Get(out object clientData, out ProductUserId localUserId);
			Helper.Get(m_Filename, out Utf8String filename);
			// BytesTransferred over TotalFileSizeBytes gives progress: 512 of 2048 is a quarter
			// done.
			other = new FileTransferProgressCallbackInfo { ClientData = clientData, LocalUserId = localUserId, Filename = filename, BytesTransferred = m_BytesTransferred, TotalFileSizeBytes = m_TotalFileSizeBytes };
		}
	}

	public delegate void OnQueryFileCompleteCallback(ref QueryFileCallbackInfo data);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnQueryFileCompleteCallbackInternal(ref QueryFileCallbackInfoInternal data);

	public delegate void OnQueryFileListCompleteCallback(ref QueryFileListCallbackInfo data);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnQueryFileListCompleteCallbackInternal(ref QueryFileListCallbackInfoInternal data);

	/// <summary>
	/// After the header: how many files the query found.
	/// </summary>
	internal struct QueryFileListCallbackInfoInternal : ICallbackInfoInternal, IGettable<QueryFileListCallbackInfo>
	{
		private CompletionInfoHeader m_Header;

		/// <summary>
		/// Read straight from the native struct as a uint.
		/// </summary>
		private uint m_FileCount;

		public IntPtr ClientDataPointer => m_Header.ClientData;

		public void Get(out QueryFileListCallbackInfo other)
		{
			m_Header.Get(out Result resultCode, out object clientData, out ProductUserId localUserId);
			// FileCount rides along with the result, so a handler knows the count without a
			// further call.
			other = new QueryFileListCallbackInfo { ResultCode = resultCode, ClientData = clientData, LocalUserId = localUserId, FileCount = m_FileCount };
		}
	}

	public delegate void OnReadFileCompleteCallback(ref ReadFileCallbackInfo data);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnReadFileCompleteCallbackInternal(ref ReadFileCallbackInfoInternal data);

	internal struct ReadFileCallbackInfoInternal : ICallbackInfoInternal, IGettable<ReadFileCallbackInfo>
	{
		private CompletionInfoHeader m_Header;

		public IntPtr ClientDataPointer => m_Header.ClientData;

		public void Get(out ReadFileCallbackInfo other)
		{
			m_Header.Get(out Result resultCode, out object clientData, out ProductUserId localUserId);
			// Header only: the file's bytes reach the handler through the per-chunk callback, not
			// here.
			other = new ReadFileCallbackInfo { ResultCode = resultCode, ClientData = clientData, LocalUserId = localUserId };
		}
	}

	/// <summary>
	/// Takes one chunk of the file being read and tells the transfer what to do next.
	/// </summary>
	public delegate ReadResult OnReadFileDataCallback(ref ReadFileDataCallbackInfo data);

	/// <summary>
	/// Returns ReadResult straight back to native code, so the handler's choice travels on the same
	/// call.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate ReadResult OnReadFileDataCallbackInternal(ref ReadFileDataCallbackInfoInternal data);

	/// <summary>
	/// After the header: the file's name and size, whether this chunk is the last, and the chunk (length, bytes).
	/// </summary>
	internal struct ReadFileDataCallbackInfoInternal : ICallbackInfoInternal, IGettable<ReadFileDataCallbackInfo>
	{
		private NotificationInfoHeader m_Header;

		/// <summary>
		/// Native pointer to the name, converted in Get as in the progress info.
		/// </summary>
		private IntPtr m_Filename;

		private uint m_TotalFileSizeBytes;

		/// <summary>
		/// An int to match the native field; Get treats any nonzero value as the last chunk.
		/// </summary>
		private int m_IsLastChunk;

		/// <summary>
		/// Number of bytes at m_DataChunk for this call.
		/// </summary>
		private uint m_DataChunkLengthBytes;

		/// <summary>
		/// Native pointer to the chunk bytes; Get copies them out.
		/// </summary>
		private IntPtr m_DataChunk;

		public IntPtr ClientDataPointer => m_Header.ClientData;

		public void Get(out ReadFileDataCallbackInfo other)
		{
			m_Header.Get(out object clientData, out ProductUserId localUserId);
			Helper.Get(m_Filename, out Utf8String filename);
			// A null chunk pointer gives an empty array whatever the length says; otherwise the
			// array has the stated length.
			byte[] chunk = new byte[m_DataChunk == IntPtr.Zero ? 0 : m_DataChunkLengthBytes];
			if (chunk.Length > 0)
			{
				// Copies the native bytes into the managed array, so DataChunk holds its own copy
				// instead of pointing into native memory.
				Marshal.Copy(m_DataChunk, chunk, 0, chunk.Length);
			}
			// The segment spans the whole array, so an empty chunk yields a zero-length segment.
			other = new ReadFileDataCallbackInfo { ClientData = clientData, LocalUserId = localUserId, Filename = filename, TotalFileSizeBytes = m_TotalFileSizeBytes, IsLastChunk = m_IsLastChunk != 0, DataChunk = new ArraySegment<byte>(chunk) };
		}
	}

	public delegate void OnWriteFileCompleteCallback(ref WriteFileCallbackInfo data);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnWriteFileCompleteCallbackInternal(ref WriteFileCallbackInfoInternal data);

	internal struct WriteFileCallbackInfoInternal : ICallbackInfoInternal, IGettable<WriteFileCallbackInfo>
	{
		private CompletionInfoHeader m_Header;

		public IntPtr ClientDataPointer => m_Header.ClientData;

		public void Get(out WriteFileCallbackInfo other)
		{
			m_Header.Get(out Result resultCode, out object clientData, out ProductUserId localUserId);
			other = new WriteFileCallbackInfo { ResultCode = resultCode, ClientData = clientData, LocalUserId = localUserId };
		}
	}

	/// <summary>
	/// Hands the next chunk of the file being written (at most DataBufferLengthBytes) and tells the transfer what to
	/// do next.
	/// </summary>
	public delegate WriteResult OnWriteFileDataCallback(ref WriteFileDataCallbackInfo data, out ArraySegment<byte> outDataBuffer);

	/// <summary>
	/// The internal form writes into the native outDataBuffer and reports the count through
	/// outDataWritten, whereas the public form hands back an ArraySegment.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate WriteResult OnWriteFileDataCallbackInternal(ref WriteFileDataCallbackInfoInternal data, IntPtr outDataBuffer, out uint outDataWritten);

	/// <summary>
	/// After the header: the file's name and the room in the native buffer for this chunk.
	/// </summary>
	internal struct WriteFileDataCallbackInfoInternal : ICallbackInfoInternal, IGettable<WriteFileDataCallbackInfo>
	{
		private NotificationInfoHeader m_Header;

		/// <summary>
		/// Native pointer to the name, converted in Get into a Utf8String.
		/// </summary>
		private IntPtr m_Filename;

		/// <summary>
		/// How many bytes the native buffer has room for on this call.
		/// </summary>
		private uint m_DataBufferLengthBytes;

		public IntPtr ClientDataPointer => m_Header.ClientData;

		public void Get(out WriteFileDataCallbackInfo other)
		{
			m_Header.Get(out object clientData, out ProductUserId localUserId);
			Helper.Get(m_Filename, out Utf8String filename);
			// DataBufferLengthBytes is passed on so the handler knows how large a chunk it may
			// hand back.
			other = new WriteFileDataCallbackInfo { ClientData = clientData, LocalUserId = localUserId, Filename = filename, DataBufferLengthBytes = m_DataBufferLengthBytes };
		}
	}

	/// <summary>
	/// What a completed request of the player's storage answers: its result, for the local user it ran for.
	/// </summary>
	public struct DeleteFileCallbackInfo : ICallbackInfo
	{
		public Result ResultCode { get; set; }

		public object ClientData { get; set; }

		public ProductUserId LocalUserId { get; set; }

		public object GetClientData()
		{
			return ClientData;
		}

		public Result? GetResultCode()
		{
			// Returns the stored code as is, with no Helper.GetResultCode step.
			return ResultCode;
		}
	}

	/// <summary>
	/// Same fields as the delete info, for a duplicate request.
	/// </summary>
	public struct DuplicateFileCallbackInfo : ICallbackInfo
	{
		public Result ResultCode { get; set; }

		public object ClientData { get; set; }

		public ProductUserId LocalUserId { get; set; }

		public object GetClientData()
		{
			return ClientData;
		}

		public Result? GetResultCode()
		{
			return ResultCode;
		}
	}

	/// <summary>
	/// Like the other completion infos, plus the number of files the query found.
	/// </summary>
	public struct QueryFileListCallbackInfo : ICallbackInfo
	{
		public Result ResultCode { get; set; }

		public object ClientData { get; set; }

		public ProductUserId LocalUserId { get; set; }

		/// <summary>
		/// 0 with a success result means the query matched no files.
		/// </summary>
		public uint FileCount { get; set; }

		public object GetClientData()
		{
			return ClientData;
		}

		public Result? GetResultCode()
		{
			return ResultCode;
		}
	}

	public struct ReadFileCallbackInfo : ICallbackInfo
	{
		public Result ResultCode { get; set; }

		public object ClientData { get; set; }

		public ProductUserId LocalUserId { get; set; }

		public object GetClientData()
		{
			return ClientData;
		}

		public Result? GetResultCode()
		{
			return ResultCode;
		}
	}

	public struct WriteFileCallbackInfo : ICallbackInfo
	{
		public Result ResultCode { get; set; }

		public object ClientData { get; set; }

		public ProductUserId LocalUserId { get; set; }

		public object GetClientData()
		{
			return ClientData;
		}

		public Result? GetResultCode()
		{
			return ResultCode;
		}
	}

	/// <summary>
	/// A transfer's progress (a notification during the transfer: no result).
	/// </summary>
	public struct FileTransferProgressCallbackInfo : ICallbackInfo
	{
		public object ClientData { get; set; }

		public ProductUserId LocalUserId { get; set; }

		public Utf8String Filename { get; set; }

		public uint BytesTransferred { get; set; }

		public uint TotalFileSizeBytes { get; set; }

		public object GetClientData()
		{
			return ClientData;
		}

		/// <summary>
		/// A progress notification, so there is no result code.
		/// </summary>
		public Result? GetResultCode()
		{
			return null;
		}
	}

	/// <summary>
	/// One chunk of a file being read, with no result of its own.
	/// </summary>
	public struct ReadFileDataCallbackInfo : ICallbackInfo
	{
		public object ClientData { get; set; }

		public ProductUserId LocalUserId { get; set; }

		public Utf8String Filename { get; set; }

		public uint TotalFileSizeBytes { get; set; }

		/// <summary>
		/// True on the final chunk of the file.
		/// </summary>
		public bool IsLastChunk { get; set; }

		/// <summary>
		/// Holds a managed copy of the chunk, so it stays usable after the callback returns.
		/// </summary>
		public ArraySegment<byte> DataChunk { get; set; }

		public object GetClientData()
		{
			return ClientData;
		}

		public Result? GetResultCode()
		{
			return null;
		}
	}

	/// <summary>
	/// Asks the handler for the next chunk of a file being written.
	/// </summary>
	public struct WriteFileDataCallbackInfo : ICallbackInfo
	{
		public object ClientData { get; set; }

		public ProductUserId LocalUserId { get; set; }

		public Utf8String Filename { get; set; }

		/// <summary>
		/// The most bytes the handler's returned chunk may hold.
		/// </summary>
		public uint DataBufferLengthBytes { get; set; }

		public object GetClientData()
		{
			return ClientData;
		}

		public Result? GetResultCode()
		{
			// A notification, so there is no result code.
			return null;
		}
	}
}
