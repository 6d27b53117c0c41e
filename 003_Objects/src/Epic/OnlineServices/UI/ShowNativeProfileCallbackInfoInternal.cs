using System.Runtime.InteropServices;

namespace Epic.OnlineServices.UI
{
    /// <summary>
    /// Read with sequential 8-byte-packed layout; the result code must stay first and the order
    /// must not change.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    internal struct ShowNativeProfileCallbackInfoInternal : ICallbackInfoInternal, IGettable<ShowNativeProfileCallbackInfo>
    {
        private Result m_ResultCode;

        private System.IntPtr m_ClientData;

        private System.IntPtr m_LocalUserId;

        private System.IntPtr m_TargetUserId;

        public System.IntPtr ClientDataPointer => System.IntPtr.Zero;

        public void Get(out ShowNativeProfileCallbackInfo other)
        {
            other = default(ShowNativeProfileCallbackInfo);
        }
    }
}
