using System;
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.Friends
{
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnAcceptInviteCallbackInternal(ref AcceptInviteCallbackInfoInternal data);

	internal struct AcceptInviteCallbackInfoInternal : ICallbackInfoInternal
	{
		private CompletionInfoHeader m_Header;

		public IntPtr ClientDataPointer => m_Header.ClientData;
	}

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnBlockedUsersUpdateCallbackInternal(ref OnBlockedUsersUpdateInfoInternal data);

	internal struct OnBlockedUsersUpdateInfoInternal : ICallbackInfoInternal
	{
		private NotificationInfoHeader m_Header;

		public IntPtr ClientDataPointer => m_Header.ClientData;
	}

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnFriendsUpdateCallbackInternal(ref OnFriendsUpdateInfoInternal data);

	internal struct OnFriendsUpdateInfoInternal : ICallbackInfoInternal
	{
		private NotificationInfoHeader m_Header;

		public IntPtr ClientDataPointer => m_Header.ClientData;
	}

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnQueryFriendsCallbackInternal(ref QueryFriendsCallbackInfoInternal data);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnRejectInviteCallbackInternal(ref RejectInviteCallbackInfoInternal data);

	internal struct RejectInviteCallbackInfoInternal : ICallbackInfoInternal
	{
		private CompletionInfoHeader m_Header;

		public IntPtr ClientDataPointer => m_Header.ClientData;
	}

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnSendInviteCallbackInternal(ref SendInviteCallbackInfoInternal data);
}
