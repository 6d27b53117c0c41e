/*
 * Declares the Connect callback types in pairs: a public delegate taking a managed info struct,
 * and an internal Cdecl delegate that native code invokes with the matching internal struct. Each
 * internal struct mirrors the native layout, so the order and types of its fields must not change.
 * Its Get copies the header values and any extra fields into the public struct. Completion structs
 * read a result code from a CompletionInfoHeader. Notification structs use a
 * NotificationInfoHeader and carry none, so their public GetResultCode returns null.
 */
using System;
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.Connect
{
	/// <summary>
	/// Handlers receive the info by ref, so the struct reaches them without being copied.
	/// </summary>
	public delegate void OnAuthExpirationCallback(ref AuthExpirationCallbackInfo data);

	/// <summary>
	/// Cdecl fixes the calling convention native code uses to invoke this delegate through a
	/// function pointer.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnAuthExpirationCallbackInternal(ref AuthExpirationCallbackInfoInternal data);

	/// <summary>
	/// Native code passes this by ref; its private fields are read only through Get.
	/// </summary>
	internal struct AuthExpirationCallbackInfoInternal : ICallbackInfoInternal, IGettable<AuthExpirationCallbackInfo>
	{
		/// <summary>
		/// First field, matching the start of the native struct; its Get yields the client data
		/// object and the local user id.
		/// </summary>
		private NotificationInfoHeader m_Header;

		/// <summary>
		/// The header's raw client data pointer, exposed without the conversion Get applies.
		/// </summary>
		public IntPtr ClientDataPointer => m_Header.ClientData;

		public void Get(out AuthExpirationCallbackInfo other)
		{
			// A notification header, so there is no result code to read.
			m_Header.Get(out object clientData, out ProductUserId localUserId);
			other = new AuthExpirationCallbackInfo { ClientData = clientData, LocalUserId = localUserId };
		}
	}

	public delegate void OnCreateDeviceIdCallback(ref CreateDeviceIdCallbackInfo data);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnCreateDeviceIdCallbackInternal(ref CreateDeviceIdCallbackInfoInternal data);

	public delegate void OnCreateUserCallback(ref CreateUserCallbackInfo data);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnCreateUserCallbackInternal(ref CreateUserCallbackInfoInternal data);

	public delegate void OnDeleteDeviceIdCallback(ref DeleteDeviceIdCallbackInfo data);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnDeleteDeviceIdCallbackInternal(ref DeleteDeviceIdCallbackInfoInternal data);

	public delegate void OnLinkAccountCallback(ref LinkAccountCallbackInfo data);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnLinkAccountCallbackInternal(ref LinkAccountCallbackInfoInternal data);

	public delegate void OnLoginCallback(ref LoginCallbackInfo data);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnLoginCallbackInternal(ref LoginCallbackInfoInternal data);

	internal struct LoginCallbackInfoInternal : ICallbackInfoInternal, IGettable<LoginCallbackInfo>
	{
		private CompletionInfoHeader m_Header;

		/// <summary>
		/// Native pointer to the continuance token, turned into a ContinuanceToken object by
		/// Helper.Get.
		/// </summary>
		private IntPtr m_ContinuanceToken;

		public IntPtr ClientDataPointer => m_Header.ClientData;

		public void Get(out LoginCallbackInfo other)
		{
			// A completion header: the login's result code comes with the client data and local
			// user.
			m_Header.Get(out Result resultCode, out object clientData, out ProductUserId localUserId);
			Helper.Get(m_ContinuanceToken, out ContinuanceToken continuanceToken);
			other = new LoginCallbackInfo { ResultCode = resultCode, ClientData = clientData, LocalUserId = localUserId, ContinuanceToken = continuanceToken };
		}
	}

	public delegate void OnLoginStatusChangedCallback(ref LoginStatusChangedCallbackInfo data);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnLoginStatusChangedCallbackInternal(ref LoginStatusChangedCallbackInfoInternal data);

	internal struct LoginStatusChangedCallbackInfoInternal : ICallbackInfoInternal, IGettable<LoginStatusChangedCallbackInfo>
	{
		private NotificationInfoHeader m_Header;

		/// <summary>
		/// Both statuses sit in the native layout as LoginStatus values and are copied into the
		/// public struct unchanged.
		/// </summary>
		private LoginStatus m_PreviousStatus;

		private LoginStatus m_CurrentStatus;

		public IntPtr ClientDataPointer => m_Header.ClientData;

		public void Get(out LoginStatusChangedCallbackInfo other)
		{
			m_Header.Get(out object clientData, out ProductUserId localUserId);
			// Copied together, so a handler can compare PreviousStatus with CurrentStatus to see
			// which way the status moved.
			other = new LoginStatusChangedCallbackInfo { ClientData = clientData, LocalUserId = localUserId, PreviousStatus = m_PreviousStatus, CurrentStatus = m_CurrentStatus };
		}
	}

	public delegate void OnLogoutCallback(ref LogoutCallbackInfo data);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnLogoutCallbackInternal(ref LogoutCallbackInfoInternal data);

	public delegate void OnQueryExternalAccountMappingsCallback(ref QueryExternalAccountMappingsCallbackInfo data);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnQueryExternalAccountMappingsCallbackInternal(ref QueryExternalAccountMappingsCallbackInfoInternal data);

	internal struct QueryExternalAccountMappingsCallbackInfoInternal : ICallbackInfoInternal, IGettable<QueryExternalAccountMappingsCallbackInfo>
	{
		/// <summary>
		/// Header only: this info carries the query's result and user, and no mappings.
		/// </summary>
		private CompletionInfoHeader m_Header;

		public IntPtr ClientDataPointer => m_Header.ClientData;

		public void Get(out QueryExternalAccountMappingsCallbackInfo other)
		{
			m_Header.Get(out Result resultCode, out object clientData, out ProductUserId localUserId);
			other = new QueryExternalAccountMappingsCallbackInfo { ResultCode = resultCode, ClientData = clientData, LocalUserId = localUserId };
		}
	}

	public delegate void OnQueryProductUserIdMappingsCallback(ref QueryProductUserIdMappingsCallbackInfo data);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnQueryProductUserIdMappingsCallbackInternal(ref QueryProductUserIdMappingsCallbackInfoInternal data);

	public delegate void OnTransferDeviceIdAccountCallback(ref TransferDeviceIdAccountCallbackInfo data);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnTransferDeviceIdAccountCallbackInternal(ref TransferDeviceIdAccountCallbackInfoInternal data);

	public delegate void OnUnlinkAccountCallback(ref UnlinkAccountCallbackInfo data);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnUnlinkAccountCallbackInternal(ref UnlinkAccountCallbackInfoInternal data);

	public delegate void OnVerifyIdTokenCallback(ref VerifyIdTokenCallbackInfo data);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnVerifyIdTokenCallbackInternal(ref VerifyIdTokenCallbackInfoInternal data);

	internal struct VerifyIdTokenCallbackInfoInternal : ICallbackInfoInternal, IGettable<VerifyIdTokenCallbackInfo>
	{
		private CompletionInfoHeader m_Header;

		public IntPtr ClientDataPointer => m_Header.ClientData;

		public void Get(out VerifyIdTokenCallbackInfo other)
		{
			m_Header.Get(out Result resultCode, out object clientData, out ProductUserId localUserId);
			// The header's local user goes into ProductUserId, the info's only user field.
			other = new VerifyIdTokenCallbackInfo { ResultCode = resultCode, ClientData = clientData, ProductUserId = localUserId };
		}
	}

	/// <summary>
	/// Tells that a local user's authentication is about to expire (a notification: no result).
	/// </summary>
	public struct AuthExpirationCallbackInfo : ICallbackInfo
	{
		public object ClientData { get; set; }

		public ProductUserId LocalUserId { get; set; }

		public object GetClientData()
		{
			return ClientData;
		}

		public Result? GetResultCode()
		{
			// null rather than a code marks a notification that has no success or failure.
			return null;
		}
	}

	/// <summary>
	/// The result of verifying a user's id token, for the user it names.
	/// </summary>
	public struct VerifyIdTokenCallbackInfo : ICallbackInfo
	{
		public Result ResultCode { get; set; }

		public object ClientData { get; set; }

		public ProductUserId ProductUserId { get; set; }

		public object GetClientData()
		{
			return ClientData;
		}

		public Result? GetResultCode()
		{
			// Returns the stored code directly, without the Helper.GetResultCode step the Ecom
			// infos use.
			return ResultCode;
		}
	}
}
