/*
 * Native-layout counterpart of GetFileMetadataCountOptions. Set fills the API version (1) and
 * turns LocalUserId into a pointer through Helper.Set. Dispose then releases that pointer, so call
 * it once the native call has used the struct.
 */
using System;
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.PlayerDataStorage
{
	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	internal struct GetFileMetadataCountOptionsInternal : ISettable<GetFileMetadataCountOptions>, System.IDisposable
	{
		/// <summary>
		/// Sequential layout makes the field order the binary layout, so the fields must not be
		/// reordered.
		/// </summary>
		private int m_ApiVersion;
		private IntPtr m_LocalUserId;

		public void Set(ref GetFileMetadataCountOptions other)
		{
			m_ApiVersion = 1;
			Helper.Set(other.LocalUserId, ref m_LocalUserId);
		}

		public void Dispose()
		{
			Helper.Dispose(ref m_LocalUserId);
		}
	}
}
