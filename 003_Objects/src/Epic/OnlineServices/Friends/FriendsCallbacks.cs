/*
 * Defines the Friends callbacks. Public delegates take public info structs, and internal Cdecl
 * delegates are invoked by native code with internal structs laid out like the native ones; the
 * Get methods convert between the two. Every struct here names both a local and a target
 * EpicAccountId. The target arrives as a native pointer and is converted with Helper.Get. Invite
 * results use a CompletionInfoHeader with a result code. Blocked-user and friend-status updates
 * use a NotificationInfoHeader and carry none.
 */
using System;
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.Friends
{
	/// <summary>
	/// The managed handler for an accepted invite, given the converted info by ref.
	/// </summary>
	public delegate void OnAcceptInviteCallback(ref AcceptInviteCallbackInfo data);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnAcceptInviteCallbackInternal(ref AcceptInviteCallbackInfoInternal data);

	internal struct AcceptInviteCallbackInfoInternal : ICallbackInfoInternal, IGettable<AcceptInviteCallbackInfo>
	{
		private CompletionInfoHeader m_Header;

		/// <summary>
		/// Native pointer to the other user, turned into an EpicAccountId by Helper.Get.
		/// </summary>
		private IntPtr m_TargetUserId;

		public IntPtr ClientDataPointer => m_Header.ClientData;

		public void Get(out AcceptInviteCallbackInfo other)
		{
			m_Header.Get(out Result resultCode, out object clientData, out EpicAccountId localUserId);
			// The target comes from its own pointer; the header holds only the local user.
			Helper.Get(m_TargetUserId, out EpicAccountId targetUserId);
			other = new AcceptInviteCallbackInfo { ResultCode = resultCode, ClientData = clientData, LocalUserId = localUserId, TargetUserId = targetUserId };
		}
	}

	public delegate void OnBlockedUsersUpdateCallback(ref OnBlockedUsersUpdateInfo data);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnBlockedUsersUpdateCallbackInternal(ref OnBlockedUsersUpdateInfoInternal data);

	internal struct OnBlockedUsersUpdateInfoInternal : ICallbackInfoInternal, IGettable<OnBlockedUsersUpdateInfo>
	{
		/// <summary>
		/// A notification header: a block change carries no result code.
		/// </summary>
		private NotificationInfoHeader m_Header;

		private IntPtr m_TargetUserId;

		/// <summary>
		/// An int to match the native field; Get maps 0 to false and any other value to true, so 2
		/// also reads as blocked.
		/// </summary>
		private int m_Blocked;

		public IntPtr ClientDataPointer => m_Header.ClientData;

		public void Get(out OnBlockedUsersUpdateInfo other)
		{
			m_Header.Get(out object clientData, out EpicAccountId localUserId);
			Helper.Get(m_TargetUserId, out EpicAccountId targetUserId);
			other = new OnBlockedUsersUpdateInfo { ClientData = clientData, LocalUserId = localUserId, TargetUserId = targetUserId, Blocked = m_Blocked != 0 };
		}
	}

	public delegate void OnFriendsUpdateCallback(ref OnFriendsUpdateInfo data);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnFriendsUpdateCallbackInternal(ref OnFriendsUpdateInfoInternal data);

	internal struct OnFriendsUpdateInfoInternal : ICallbackInfoInternal, IGettable<OnFriendsUpdateInfo>
	{
		private NotificationInfoHeader m_Header;

		private IntPtr m_TargetUserId;

		/// <summary>
		/// Previous and current friend status sit side by side, so a handler can see the transition
		/// in one call.
		/// </summary>
		private FriendsStatus m_PreviousStatus;

		private FriendsStatus m_CurrentStatus;

		public IntPtr ClientDataPointer => m_Header.ClientData;

		public void Get(out OnFriendsUpdateInfo other)
		{
			m_Header.Get(out object clientData, out EpicAccountId localUserId);
			Helper.Get(m_TargetUserId, out EpicAccountId targetUserId);
			// Both statuses are copied unchanged next to the two user ids.
			other = new OnFriendsUpdateInfo { ClientData = clientData, LocalUserId = localUserId, TargetUserId = targetUserId, PreviousStatus = m_PreviousStatus, CurrentStatus = m_CurrentStatus };
		}
	}

	public delegate void OnQueryFriendsCallback(ref QueryFriendsCallbackInfo data);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnQueryFriendsCallbackInternal(ref QueryFriendsCallbackInfoInternal data);

	public delegate void OnRejectInviteCallback(ref RejectInviteCallbackInfo data);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnRejectInviteCallbackInternal(ref RejectInviteCallbackInfoInternal data);

	internal struct RejectInviteCallbackInfoInternal : ICallbackInfoInternal, IGettable<RejectInviteCallbackInfo>
	{
		/// <summary>
		/// Completion header: rejecting an invite has a result, unlike the update notifications.
		/// </summary>
		private CompletionInfoHeader m_Header;

		private IntPtr m_TargetUserId;

		public IntPtr ClientDataPointer => m_Header.ClientData;

		public void Get(out RejectInviteCallbackInfo other)
		{
			m_Header.Get(out Result resultCode, out object clientData, out EpicAccountId localUserId);
			Helper.Get(m_TargetUserId, out EpicAccountId targetUserId);
			// Builds the public info the same way as an accepted invite, result and both users.
			other = new RejectInviteCallbackInfo { ResultCode = resultCode, ClientData = clientData, LocalUserId = localUserId, TargetUserId = targetUserId };
		}
	}

	public delegate void OnSendInviteCallback(ref SendInviteCallbackInfo data);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnSendInviteCallbackInternal(ref SendInviteCallbackInfoInternal data);

	/// <summary>
	/// The result of accepting a friend invite from TargetUserId.
	/// </summary>
	public struct AcceptInviteCallbackInfo : ICallbackInfo
	{
		/// <summary>
		/// The outcome of the accept request, as the header delivered it.
		/// </summary>
		public Result ResultCode { get; set; }

		public object ClientData { get; set; }

		public EpicAccountId LocalUserId { get; set; }

		public EpicAccountId TargetUserId { get; set; }

		public object GetClientData()
		{
			return ClientData;
		}

		public Result? GetResultCode()
		{
			// Returns the stored code as is.
			return ResultCode;
		}
	}
}
