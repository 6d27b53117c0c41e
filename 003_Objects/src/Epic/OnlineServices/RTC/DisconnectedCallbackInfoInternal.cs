/*
 * Mirrors a disconnect notification as laid out in unmanaged memory and converts it into
 * DisconnectedCallbackInfo. Get copies the result code directly and turns each pointer field into
 * its managed value through Helper.Get.
 */
using System;
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.RTC
{
	/// <summary>
	/// Sequential layout with 8-byte packing fixes field order and alignment, so reordering or
	/// adding fields would misread the unmanaged data.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	internal struct DisconnectedCallbackInfoInternal : ICallbackInfoInternal, IGettable<DisconnectedCallbackInfo>
	{
		[MarshalAs(UnmanagedType.I4)]
		private Result m_ResultCode;

		private nint m_ClientData;

		private nint m_LocalUserId;

		private nint m_RoomName;

		public nint ClientDataPointer
		{
			get
			{
				return m_ClientData;
			}
		}

		public void Get(out DisconnectedCallbackInfo other)
		{
			other = default(DisconnectedCallbackInfo);
			other.ResultCode = m_ResultCode;
			Helper.Get(m_ClientData, out object clientData);
			other.ClientData = clientData;
			Helper.Get(m_LocalUserId, out ProductUserId localUserId);
			other.LocalUserId = localUserId;
			Helper.Get(m_RoomName, out Utf8String roomName);
			other.RoomName = roomName;
		}
	}
}
