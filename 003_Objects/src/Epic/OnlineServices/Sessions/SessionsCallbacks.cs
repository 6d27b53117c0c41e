/*
 * Converts the payloads of the native Sessions callbacks into managed structs. Each operation
 * pairs an unmanaged Cdecl delegate, which receives the native struct by reference, with a public
 * delegate that receives the managed copy. The internal struct's Get reads the native fields and
 * fills the public struct. Completion payloads carry a result code, client data and local user
 * through CompletionInfoHeader. Notification payloads carry only client data and local user
 * through NotificationInfoHeader, and their GetResultCode returns null.
 */
using System;
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.Sessions
{
	/// <summary>
	/// The native side calls through this Cdecl signature with the payload still in its unmanaged
	/// layout; passing by ref hands over the struct's address instead of a copy.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnRegisterPlayersCallbackInternal(ref RegisterPlayersCallbackInfoInternal data);

	/// <summary>
	/// What user code receives: the managed copy built by RegisterPlayersCallbackInfoInternal.Get,
	/// also passed by reference.
	/// </summary>
	public delegate void OnRegisterPlayersCallback(ref RegisterPlayersCallbackInfo data);

	/// <summary>
	/// The explicit offsets must match the native struct byte for byte: Result at 0 and the client
	/// pointer at 8, then each array pointer followed by its uint count. Each count is padded to 8
	/// bytes so the next pointer stays aligned, which gives offsets 16, 24, 32 and 40.
	/// </summary>
	[StructLayout(LayoutKind.Explicit, Pack = 8)]
	internal struct RegisterPlayersCallbackInfoInternal : ICallbackInfoInternal, IGettable<RegisterPlayersCallbackInfo>
	{
		[FieldOffset(0)]
		private Result m_ResultCode;

		[FieldOffset(8)]
		private IntPtr m_ClientData;

		[FieldOffset(16)]
		private IntPtr m_RegisteredPlayers;

		/// <summary>
		/// Number of entries at m_RegisteredPlayers; Get passes it to Helper.Get as the array
		/// length.
		/// </summary>
		[FieldOffset(24)]
		private uint m_RegisteredPlayersCount;

		[FieldOffset(32)]
		private IntPtr m_SanctionedPlayers;

		[FieldOffset(40)]
		private uint m_SanctionedPlayersCount;

		/// <summary>
		/// Raw client-data pointer, exposed before conversion; in HideFriends such a pointer comes
		/// from Helper.AddCallback.
		/// </summary>
		public IntPtr ClientDataPointer => m_ClientData;

		/// <summary>
		/// Builds the managed info field by field: the result code is copied, client data is
		/// resolved from its pointer, and each pointer-and-count pair becomes a ProductUserId
		/// array.
		/// </summary>
		public void Get(out RegisterPlayersCallbackInfo other)
		{
			other = default(RegisterPlayersCallbackInfo);
			other.ResultCode = m_ResultCode;
			Helper.Get(m_ClientData, out object clientData);
			other.ClientData = clientData;
			// The count is read as a uint and used only as the length of the array its pointer
			// names.
			Helper.Get(m_RegisteredPlayers, out ProductUserId[] registeredPlayers, m_RegisteredPlayersCount);
			other.RegisteredPlayers = registeredPlayers;
			// Sanctioned players are read the same way from their own pointer and count,
			// independently of the registered list.
			Helper.Get(m_SanctionedPlayers, out ProductUserId[] sanctionedPlayers, m_SanctionedPlayersCount);
			other.SanctionedPlayers = sanctionedPlayers;
		}
	}

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnRejectInviteCallbackInternal(ref RejectInviteCallbackInfoInternal data);

	public delegate void OnRejectInviteCallback(ref RejectInviteCallbackInfo data);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnSendInviteCallbackInternal(ref SendInviteCallbackInfoInternal data);

	public delegate void OnSendInviteCallback(ref SendInviteCallbackInfo data);

	/// <summary>
	/// Completion payload for a sent invite; GetResultCode routes the stored code through
	/// Helper.GetResultCode rather than returning it directly.
	/// </summary>
	public struct SendInviteCallbackInfo : ICallbackInfo
	{
		public Result ResultCode { get; set; }

		public object ClientData { get; set; }

		public ProductUserId LocalUserId { get; set; }

		public object GetClientData()
		{
			return ClientData;
		}

		public Result? GetResultCode()
		{
			return Helper.GetResultCode(ResultCode);
		}
	}

	/// <summary>
	/// No explicit layout is given here: the only field is the shared completion header, so this
	/// struct's layout is the header's.
	/// </summary>
	internal struct SendInviteCallbackInfoInternal : ICallbackInfoInternal, IGettable<SendInviteCallbackInfo>
	{
		private CompletionInfoHeader m_Header;

		public IntPtr ClientDataPointer => m_Header.ClientData;

		public void Get(out SendInviteCallbackInfo other)
		{
			// One call to the header unpacks result, client data and local user together;
			// StartSession, UnregisterPlayers and UpdateSession below use the same pattern.
			m_Header.Get(out Result resultCode, out object clientData, out ProductUserId localUserId);
			other = new SendInviteCallbackInfo { ResultCode = resultCode, ClientData = clientData, LocalUserId = localUserId };
		}
	}

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnSendSessionNativeInviteRequestedCallbackInternal(ref SendSessionNativeInviteRequestedCallbackInfoInternal data);

	public delegate void OnSendSessionNativeInviteRequestedCallback(ref SendSessionNativeInviteRequestedCallbackInfo data);

	/// <summary>
	/// Notification payload with no result code: GetResultCode always returns null, so through
	/// ICallbackInfo a notification reports a null result.
	/// </summary>
	public struct SendSessionNativeInviteRequestedCallbackInfo : ICallbackInfo
	{
		public object ClientData { get; set; }

		public ProductUserId LocalUserId { get; set; }

		public object GetClientData()
		{
			return ClientData;
		}

		public Result? GetResultCode()
		{
			return null;
		}
	}

	internal struct SendSessionNativeInviteRequestedCallbackInfoInternal : ICallbackInfoInternal, IGettable<SendSessionNativeInviteRequestedCallbackInfo>
	{
		/// <summary>
		/// The notification header holds only client data and local user, which matches the two
		/// properties that Get fills.
		/// </summary>
		private NotificationInfoHeader m_Header;

		public IntPtr ClientDataPointer => m_Header.ClientData;

		public void Get(out SendSessionNativeInviteRequestedCallbackInfo other)
		{
			m_Header.Get(out object clientData, out ProductUserId localUserId);
			other = new SendSessionNativeInviteRequestedCallbackInfo { ClientData = clientData, LocalUserId = localUserId };
		}
	}

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnSessionInviteAcceptedCallbackInternal(ref SessionInviteAcceptedCallbackInfoInternal data);

	public delegate void OnSessionInviteAcceptedCallback(ref SessionInviteAcceptedCallbackInfo data);

	/// <summary>
	/// Same shape as the native-invite-requested payload: client data and local user, with a null
	/// result code.
	/// </summary>
	public struct SessionInviteAcceptedCallbackInfo : ICallbackInfo
	{
		public object ClientData { get; set; }

		public ProductUserId LocalUserId { get; set; }

		public object GetClientData()
		{
			return ClientData;
		}

		public Result? GetResultCode()
		{
			return null;
		}
	}

	internal struct SessionInviteAcceptedCallbackInfoInternal : ICallbackInfoInternal, IGettable<SessionInviteAcceptedCallbackInfo>
	{
		private NotificationInfoHeader m_Header;

		public IntPtr ClientDataPointer => m_Header.ClientData;

		public void Get(out SessionInviteAcceptedCallbackInfo other)
		{
			m_Header.Get(out object clientData, out ProductUserId localUserId);
			other = new SessionInviteAcceptedCallbackInfo { ClientData = clientData, LocalUserId = localUserId };
		}
	}

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnSessionInviteReceivedCallbackInternal(ref SessionInviteReceivedCallbackInfoInternal data);

	public delegate void OnSessionInviteReceivedCallback(ref SessionInviteReceivedCallbackInfo data);

	/// <summary>
	/// Same two-property notification shape; only the type differs, so each event gets its own
	/// delegate.
	/// </summary>
	public struct SessionInviteReceivedCallbackInfo : ICallbackInfo
	{
		public object ClientData { get; set; }

		public ProductUserId LocalUserId { get; set; }

		public object GetClientData()
		{
			return ClientData;
		}

		public Result? GetResultCode()
		{
			return null;
		}
	}

	internal struct SessionInviteReceivedCallbackInfoInternal : ICallbackInfoInternal, IGettable<SessionInviteReceivedCallbackInfo>
	{
		private NotificationInfoHeader m_Header;

		public IntPtr ClientDataPointer => m_Header.ClientData;

		public void Get(out SessionInviteReceivedCallbackInfo other)
		{
			m_Header.Get(out object clientData, out ProductUserId localUserId);
			other = new SessionInviteReceivedCallbackInfo { ClientData = clientData, LocalUserId = localUserId };
		}
	}

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnSessionInviteRejectedCallbackInternal(ref SessionInviteRejectedCallbackInfoInternal data);

	public delegate void OnSessionInviteRejectedCallback(ref SessionInviteRejectedCallbackInfo data);

	/// <summary>
	/// Rejected-invite notification, converted like the accepted and received ones.
	/// </summary>
	public struct SessionInviteRejectedCallbackInfo : ICallbackInfo
	{
		public object ClientData { get; set; }

		public ProductUserId LocalUserId { get; set; }

		public object GetClientData()
		{
			return ClientData;
		}

		public Result? GetResultCode()
		{
			return null;
		}
	}

	internal struct SessionInviteRejectedCallbackInfoInternal : ICallbackInfoInternal, IGettable<SessionInviteRejectedCallbackInfo>
	{
		private NotificationInfoHeader m_Header;

		public IntPtr ClientDataPointer => m_Header.ClientData;

		public void Get(out SessionInviteRejectedCallbackInfo other)
		{
			m_Header.Get(out object clientData, out ProductUserId localUserId);
			other = new SessionInviteRejectedCallbackInfo { ClientData = clientData, LocalUserId = localUserId };
		}
	}

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnStartSessionCallbackInternal(ref StartSessionCallbackInfoInternal data);

	public delegate void OnStartSessionCallback(ref StartSessionCallbackInfo data);

	/// <summary>
	/// Completion payload with the same three properties as SendInviteCallbackInfo.
	/// </summary>
	public struct StartSessionCallbackInfo : ICallbackInfo
	{
		public Result ResultCode { get; set; }

		public object ClientData { get; set; }

		public ProductUserId LocalUserId { get; set; }

		public object GetClientData()
		{
			return ClientData;
		}

		public Result? GetResultCode()
		{
			return Helper.GetResultCode(ResultCode);
		}
	}

	internal struct StartSessionCallbackInfoInternal : ICallbackInfoInternal, IGettable<StartSessionCallbackInfo>
	{
		private CompletionInfoHeader m_Header;

		public IntPtr ClientDataPointer => m_Header.ClientData;

		public void Get(out StartSessionCallbackInfo other)
		{
			m_Header.Get(out Result resultCode, out object clientData, out ProductUserId localUserId);
			other = new StartSessionCallbackInfo { ResultCode = resultCode, ClientData = clientData, LocalUserId = localUserId };
		}
	}

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnUnregisterPlayersCallbackInternal(ref UnregisterPlayersCallbackInfoInternal data);

	public delegate void OnUnregisterPlayersCallback(ref UnregisterPlayersCallbackInfo data);

	public struct UnregisterPlayersCallbackInfo : ICallbackInfo
	{
		public Result ResultCode { get; set; }

		public object ClientData { get; set; }

		public ProductUserId LocalUserId { get; set; }

		public object GetClientData()
		{
			return ClientData;
		}

		public Result? GetResultCode()
		{
			return Helper.GetResultCode(ResultCode);
		}
	}

	internal struct UnregisterPlayersCallbackInfoInternal : ICallbackInfoInternal, IGettable<UnregisterPlayersCallbackInfo>
	{
		private CompletionInfoHeader m_Header;

		public IntPtr ClientDataPointer => m_Header.ClientData;

		public void Get(out UnregisterPlayersCallbackInfo other)
		{
			m_Header.Get(out Result resultCode, out object clientData, out ProductUserId localUserId);
			other = new UnregisterPlayersCallbackInfo { ResultCode = resultCode, ClientData = clientData, LocalUserId = localUserId };
		}
	}

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnUpdateSessionCallbackInternal(ref UpdateSessionCallbackInfoInternal data);

	public delegate void OnUpdateSessionCallback(ref UpdateSessionCallbackInfo data);

	/// <summary>
	/// Completion payload for a session update; GetResultCode reports its ResultCode through
	/// Helper.
	/// </summary>
	public struct UpdateSessionCallbackInfo : ICallbackInfo
	{
		public Result ResultCode { get; set; }

		public object ClientData { get; set; }

		public ProductUserId LocalUserId { get; set; }

		public object GetClientData()
		{
			return ClientData;
		}

		public Result? GetResultCode()
		{
			return Helper.GetResultCode(ResultCode);
		}
	}

	internal struct UpdateSessionCallbackInfoInternal : ICallbackInfoInternal, IGettable<UpdateSessionCallbackInfo>
	{
		private CompletionInfoHeader m_Header;

		public IntPtr ClientDataPointer => m_Header.ClientData;

		public void Get(out UpdateSessionCallbackInfo other)
		{
			m_Header.Get(out Result resultCode, out object clientData, out ProductUserId localUserId);
			other = new UpdateSessionCallbackInfo { ResultCode = resultCode, ClientData = clientData, LocalUserId = localUserId };
		}
	}
}
