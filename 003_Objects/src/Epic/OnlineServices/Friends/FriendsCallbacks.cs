using System;
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.Friends
{
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnAcceptInviteCallbackInternal(ref AcceptInviteCallbackInfoInternal data);

	[StructLayout(LayoutKind.Explicit, Pack = 8)]
	internal struct AcceptInviteCallbackInfoInternal : ICallbackInfoInternal
	{
		[FieldOffset(0)]
		private Result m_ResultCode;

		[FieldOffset(8)]
		private IntPtr m_ClientData;

		[FieldOffset(16)]
		private IntPtr m_LocalUserId;

		public IntPtr ClientDataPointer => m_ClientData;
	}

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnBlockedUsersUpdateCallbackInternal(ref OnBlockedUsersUpdateInfoInternal data);

	[StructLayout(LayoutKind.Explicit, Pack = 8)]
	internal struct OnBlockedUsersUpdateInfoInternal : ICallbackInfoInternal
	{
		[FieldOffset(0)]
		private Result m_ResultCode;

		[FieldOffset(8)]
		private IntPtr m_ClientData;

		[FieldOffset(16)]
		private IntPtr m_LocalUserId;

		public IntPtr ClientDataPointer => m_ClientData;
	}

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnFriendsUpdateCallbackInternal(ref OnFriendsUpdateInfoInternal data);

	[StructLayout(LayoutKind.Explicit, Pack = 8)]
	internal struct OnFriendsUpdateInfoInternal : ICallbackInfoInternal
	{
		[FieldOffset(0)]
		private Result m_ResultCode;

		[FieldOffset(8)]
		private IntPtr m_ClientData;

		[FieldOffset(16)]
		private IntPtr m_LocalUserId;

		public IntPtr ClientDataPointer => m_ClientData;
	}

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnQueryFriendsCallbackInternal(ref QueryFriendsCallbackInfoInternal data);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnRejectInviteCallbackInternal(ref RejectInviteCallbackInfoInternal data);

	[StructLayout(LayoutKind.Explicit, Pack = 8)]
	internal struct RejectInviteCallbackInfoInternal : ICallbackInfoInternal
	{
		[FieldOffset(0)]
		private Result m_ResultCode;

		[FieldOffset(8)]
		private IntPtr m_ClientData;

		[FieldOffset(16)]
		private IntPtr m_LocalUserId;

		public IntPtr ClientDataPointer => m_ClientData;
	}

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnSendInviteCallbackInternal(ref SendInviteCallbackInfoInternal data);
}
