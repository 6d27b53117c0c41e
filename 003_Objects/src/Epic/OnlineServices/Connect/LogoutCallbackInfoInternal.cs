/*
 * Mirrors the native logout result and converts it into the public LogoutCallbackInfo: the result
 * code is copied as is, and both pointer fields are resolved through Helper.Get.
 */
using System;
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.Connect
{
	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	internal struct LogoutCallbackInfoInternal : ICallbackInfoInternal, IGettable<LogoutCallbackInfo>
	{
#pragma warning disable IDE1006
		private Result m_ResultCode;
		private IntPtr m_ClientData;
		private IntPtr m_LocalUserId;
#pragma warning restore IDE1006
		/// <summary>
		/// Gives the raw client-data pointer without converting it, unlike Get.
		/// </summary>
		public IntPtr ClientDataPointer => m_ClientData;

		public void Get(out LogoutCallbackInfo other)
		{
			other = default(LogoutCallbackInfo);
			other.ResultCode = m_ResultCode;
			Helper.Get(m_ClientData, out object clientData);
			other.ClientData = clientData;
			Helper.Get(m_LocalUserId, out ProductUserId localUserId);
			other.LocalUserId = localUserId;
		}
	}
}
