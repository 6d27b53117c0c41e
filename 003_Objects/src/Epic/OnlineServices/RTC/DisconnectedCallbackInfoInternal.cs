using System;
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.RTC
{
	/// <summary>
	/// Sequential layout with 8-byte packing. Field order and sizes must match the native struct,
	/// so fields must not be reordered or retyped.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	internal struct DisconnectedCallbackInfoInternal : ICallbackInfoInternal, IGettable<DisconnectedCallbackInfo>
	{
		/// <summary>
		/// Result crosses the boundary as a 4-byte integer.
		/// </summary>
		[MarshalAs(UnmanagedType.I4)]
		private Result m_ResultCode;

		/// <summary>
		/// These are pointer-sized native handles, not managed objects.
		/// </summary>
		private nint m_ClientData;

		private nint m_LocalUserId;

		private nint m_RoomName;

		public nint ClientDataPointer
		{
			get
			{
				return 0;
			}
		}

		public void Get(out DisconnectedCallbackInfo other)
		{
			other = default(DisconnectedCallbackInfo);
		}
	}
}
