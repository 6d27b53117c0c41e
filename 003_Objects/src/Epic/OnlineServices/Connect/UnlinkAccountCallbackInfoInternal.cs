/*
 * Fixed-layout image of the unlink callback in native memory. Get turns it into a managed
 * UnlinkAccountCallbackInfo.
 */
using System;
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.Connect
{
	[StructLayout(LayoutKind.Explicit, Pack = 8)]
	internal struct UnlinkAccountCallbackInfoInternal : ICallbackInfoInternal, IGettable<UnlinkAccountCallbackInfo>
	{
		/// <summary>
		/// The offsets must match the native struct; the two pointers sit at 8 and 16.
		/// </summary>
		[FieldOffset(0)]
		private Result m_ResultCode;
		[FieldOffset(8)]
		private IntPtr m_ClientData;

		[FieldOffset(16)]
		private IntPtr m_LocalUserId;

		public IntPtr ClientDataPointer => m_ClientData;

		public void Get(out UnlinkAccountCallbackInfo other)
		{
			other = default(UnlinkAccountCallbackInfo);
			other.ResultCode = m_ResultCode;
			// Client data is resolved from its pointer back to the managed object.
			Helper.Get(m_ClientData, out object clientData);
			other.ClientData = clientData;
			ProductUserId localUserId = default(ProductUserId);
			Helper.Get(m_LocalUserId, out localUserId);
			other.LocalUserId = localUserId;
		}
	}
}
