/*
 * Defines the public option and callback structs for player data storage calls, each paired with
 * an internal struct that holds pointer and integer fields. Set copies the public values in
 * through Helper.Set and Dispose hands the same pointer fields to Helper.Dispose, so Set comes
 * before use and Dispose after. DeleteCacheCallbackInfoInternal.Get goes the other way and
 * rebuilds the public callback info from its fields.
 */
using System;
using System.Runtime.InteropServices;
using Epic.OnlineServices;

namespace Epic.OnlineServices.PlayerDataStorage
{
	public struct CopyFileMetadataAtIndexOptions
	{
		private ProductUserId localUserId;
		private uint index;
		public ProductUserId LocalUserId
		{
get
{
return localUserId;
}
set
{
localUserId = value;
}
		}
		public uint Index
		{
get
{
return index;
}
set
{
index = value;
}
		}
	}
	internal struct CopyFileMetadataAtIndexOptionsInternal : ISettable<CopyFileMetadataAtIndexOptions>, System.IDisposable
	{
		private int m_ApiVersion;
		private IntPtr m_LocalUserId;
		private uint m_Index;
		/// <summary>
		/// Each call writes version 1 and overwrites both fields; Index is copied as is, so any
		/// uint, including 0, passes through unchecked.
		/// </summary>
		public void Set(ref CopyFileMetadataAtIndexOptions other)
		{
			m_ApiVersion = 1;
			Helper.Set(other.LocalUserId, ref m_LocalUserId);
			m_Index = other.Index;
		}

		/// <summary>
		/// Only the user pointer goes to Helper.Dispose, because m_Index is a plain value.
		/// </summary>
		public void Dispose()
		{
			Helper.Dispose(ref m_LocalUserId);
		}
	}
	public struct CopyFileMetadataByFilenameOptions
	{
		private ProductUserId localUserId;
		private Utf8String filename;
		public ProductUserId LocalUserId
		{
get
{
return localUserId;
}
set
{
localUserId = value;
}
		}
		public Utf8String Filename
		{
get
{
return filename;
}
set
{
filename = value;
}
		}
	}
	internal struct CopyFileMetadataByFilenameOptionsInternal : ISettable<CopyFileMetadataByFilenameOptions>, System.IDisposable
	{
		private int m_ApiVersion;
		private IntPtr m_LocalUserId;
		private IntPtr m_Filename;
		public void Set(ref CopyFileMetadataByFilenameOptions other)
		{
			m_ApiVersion = 1;
			Helper.Set(other.LocalUserId, ref m_LocalUserId);
			Helper.Set(other.Filename, ref m_Filename);
		}

		/// <summary>
		/// Both the user id and the filename are stored as pointers, so both are passed to
		/// Helper.Dispose.
		/// </summary>
		public void Dispose()
		{
			Helper.Dispose(ref m_LocalUserId);
			Helper.Dispose(ref m_Filename);
		}
	}
	public struct DeleteCacheCallbackInfo : ICallbackInfo
	{
		[MarshalAs(UnmanagedType.I4)]
		private Result resultCode;
		private object clientData;
		private ProductUserId localUserId;
public Result ResultCode
{
get
{
return resultCode;
}
set
{
resultCode = value;
}
}
public object ClientData
{
get
{
return clientData;
}
set
{
clientData = value;
}
}
public ProductUserId LocalUserId
{
get
{
return localUserId;
}
set
{
localUserId = value;
}
}
public object GetClientData()
{
return clientData;
}

		/// <summary>
		/// Success maps to null so a null check means no error: Result.Success yields null, and any
		/// other code is returned unchanged.
		/// </summary>
		public Result? GetResultCode()
		{
			Result? result;
			if (ResultCode == Result.Success)
			{
				result = null;
			}
			else
			{
				result = ResultCode;
			}
			return result;
		}
	}
	internal struct DeleteCacheCallbackInfoInternal : ICallbackInfoInternal, IGettable<DeleteCacheCallbackInfo>
	{
		[MarshalAs(UnmanagedType.I4)]
		private Result m_ResultCode;
		private IntPtr m_ClientData;
		private IntPtr m_LocalUserId;
		public IntPtr ClientDataPointer => m_ClientData;

		/// <summary>
		/// Starts from default, copies the result code directly, then resolves each pointer to a
		/// managed object through Helper.Get.
		/// </summary>
		public void Get(out DeleteCacheCallbackInfo other)
		{
			other = default(DeleteCacheCallbackInfo);
			other.ResultCode = m_ResultCode;
			Helper.Get(m_ClientData, out object clientData);
			other.ClientData = clientData;
			Helper.Get(m_LocalUserId, out ProductUserId localUserId);
			other.LocalUserId = localUserId;
		}
	}
}
