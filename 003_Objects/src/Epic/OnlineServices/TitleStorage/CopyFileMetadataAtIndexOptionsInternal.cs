/*
 * Sequential, 8-byte-packed native layout of the index options; Set fills it from the public
 * struct and Dispose passes the user pointer to Helper.Dispose.
 */
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.TitleStorage
{
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    internal struct CopyFileMetadataAtIndexOptionsInternal : ISettable<CopyFileMetadataAtIndexOptions>, System.IDisposable
    {
        private int m_ApiVersion;

        private System.IntPtr m_LocalUserId;

        private uint m_Index;

        public void Set(ref CopyFileMetadataAtIndexOptions other)
        {
            // The version is a literal 1 here, unlike the UI options, which read an interface
            // constant.
            m_ApiVersion = 1;
            Helper.Set(other.LocalUserId, ref m_LocalUserId);
            m_Index = other.Index;
        }

        public void Dispose()
        {
            Helper.Dispose(ref m_LocalUserId);
        }
    }
}
