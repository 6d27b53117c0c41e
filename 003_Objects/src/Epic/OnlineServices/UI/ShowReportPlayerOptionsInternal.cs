using System.Runtime.InteropServices;

namespace Epic.OnlineServices.UI
{
    /// <summary>
    /// Sequential layout with 8-byte packing means the declared field order is the marshaled
    /// layout, so fields must not be reordered.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    internal struct ShowReportPlayerOptionsInternal : ISettable<ShowReportPlayerOptions>, System.IDisposable
    {
        private int m_ApiVersion;

        private System.IntPtr m_LocalUserId;

        private System.IntPtr m_TargetUserId;

        public void Set(ref ShowReportPlayerOptions other)
        {
        }

        public void Dispose()
        {
        }
    }
}
