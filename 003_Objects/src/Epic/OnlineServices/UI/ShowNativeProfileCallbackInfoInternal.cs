/*
 * Native layout of the show-native-profile callback data, read back into the managed struct by
 * Get. Fields are sequential with 8-byte packing, so their order has to match the native struct.
 * Get converts each pointer through Helper, while ClientDataPointer exposes the raw client-data
 * pointer unconverted.
 */
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.UI
{
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    internal struct ShowNativeProfileCallbackInfoInternal : ICallbackInfoInternal, IGettable<ShowNativeProfileCallbackInfo>
    {
        private Result m_ResultCode;

        private System.IntPtr m_ClientData;

        private System.IntPtr m_LocalUserId;

        private System.IntPtr m_TargetUserId;

        public System.IntPtr ClientDataPointer => m_ClientData;

        public void Get(out ShowNativeProfileCallbackInfo other)
        {
            // Starting from default leaves any field not assigned below at its zero value.
            other = default(ShowNativeProfileCallbackInfo);
            other.ResultCode = m_ResultCode;
            Helper.Get(m_ClientData, out object clientData);
            other.ClientData = clientData;
            Helper.Get(m_LocalUserId, out EpicAccountId localUserId);
            other.LocalUserId = localUserId;
            Helper.Get(m_TargetUserId, out EpicAccountId targetUserId);
            other.TargetUserId = targetUserId;
        }
    }
}
