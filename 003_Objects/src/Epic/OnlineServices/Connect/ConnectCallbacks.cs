using System;
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.Connect
{
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnAuthExpirationCallbackInternal(ref AuthExpirationCallbackInfoInternal data);

	internal struct AuthExpirationCallbackInfoInternal : ICallbackInfoInternal
	{
		private NotificationInfoHeader m_Header;

		public IntPtr ClientDataPointer => m_Header.ClientData;
	}

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnCreateDeviceIdCallbackInternal(ref CreateDeviceIdCallbackInfoInternal data);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnCreateUserCallbackInternal(ref CreateUserCallbackInfoInternal data);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnDeleteDeviceIdCallbackInternal(ref DeleteDeviceIdCallbackInfoInternal data);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnLinkAccountCallbackInternal(ref LinkAccountCallbackInfoInternal data);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnLoginCallbackInternal(ref LoginCallbackInfoInternal data);

	internal struct LoginCallbackInfoInternal : ICallbackInfoInternal
	{
		private CompletionInfoHeader m_Header;

		public IntPtr ClientDataPointer => m_Header.ClientData;
	}

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnLoginStatusChangedCallbackInternal(ref LoginStatusChangedCallbackInfoInternal data);

	internal struct LoginStatusChangedCallbackInfoInternal : ICallbackInfoInternal
	{
		private NotificationInfoHeader m_Header;

		public IntPtr ClientDataPointer => m_Header.ClientData;
	}

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnLogoutCallbackInternal(ref LogoutCallbackInfoInternal data);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnQueryExternalAccountMappingsCallbackInternal(ref QueryExternalAccountMappingsCallbackInfoInternal data);

	internal struct QueryExternalAccountMappingsCallbackInfoInternal : ICallbackInfoInternal
	{
		private CompletionInfoHeader m_Header;

		public IntPtr ClientDataPointer => m_Header.ClientData;
	}

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnQueryProductUserIdMappingsCallbackInternal(ref QueryProductUserIdMappingsCallbackInfoInternal data);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnTransferDeviceIdAccountCallbackInternal(ref TransferDeviceIdAccountCallbackInfoInternal data);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnUnlinkAccountCallbackInternal(ref UnlinkAccountCallbackInfoInternal data);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnVerifyIdTokenCallbackInternal(ref VerifyIdTokenCallbackInfoInternal data);

	internal struct VerifyIdTokenCallbackInfoInternal : ICallbackInfoInternal
	{
		private CompletionInfoHeader m_Header;

		public IntPtr ClientDataPointer => m_Header.ClientData;
	}
}
