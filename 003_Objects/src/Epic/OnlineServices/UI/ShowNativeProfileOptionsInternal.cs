/*
 * Native layout of the show-native-profile options, sequential with 8-byte packing. Set stamps
 * UIInterface.ShownativeprofileApiLatest as the version and converts both account ids to pointers
 * via Helper; Dispose passes each of those pointers back to Helper.Dispose.
 */
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.UI
{
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    internal struct ShowNativeProfileOptionsInternal : ISettable<ShowNativeProfileOptions>, System.IDisposable
    {
        private int m_ApiVersion;

        private System.IntPtr m_LocalUserId;

        private System.IntPtr m_TargetUserId;

        public void Set(ref ShowNativeProfileOptions other)
        {
            m_ApiVersion = UIInterface.ShownativeprofileApiLatest;
            Helper.Set(other.LocalUserId, ref m_LocalUserId);
            Helper.Set(other.TargetUserId, ref m_TargetUserId);
        }

        public void Dispose()
        {
            Helper.Dispose(ref m_LocalUserId);
            Helper.Dispose(ref m_TargetUserId);
        }
    }
}
