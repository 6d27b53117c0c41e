using System;
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.Sessions
{
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnRegisterPlayersCallbackInternal(ref RegisterPlayersCallbackInfoInternal data);

	public delegate void OnRegisterPlayersCallback(ref RegisterPlayersCallbackInfo data);

	[StructLayout(LayoutKind.Explicit, Pack = 8)]
	internal struct RegisterPlayersCallbackInfoInternal : ICallbackInfoInternal, IGettable<RegisterPlayersCallbackInfo>
	{
		[FieldOffset(0)]
		private Result m_ResultCode;

		[FieldOffset(8)]
		private IntPtr m_ClientData;

		[FieldOffset(16)]
		private IntPtr m_RegisteredPlayers;

		[FieldOffset(24)]
		private uint m_RegisteredPlayersCount;

		[FieldOffset(32)]
		private IntPtr m_SanctionedPlayers;

		[FieldOffset(40)]
		private uint m_SanctionedPlayersCount;

		public IntPtr ClientDataPointer => m_ClientData;

		public void Get(out RegisterPlayersCallbackInfo other)
		{
			other = default(RegisterPlayersCallbackInfo);
			other.ResultCode = m_ResultCode;
			Helper.Get(m_ClientData, out object clientData);
			other.ClientData = clientData;
			Helper.Get(m_RegisteredPlayers, out ProductUserId[] registeredPlayers, m_RegisteredPlayersCount);
			other.RegisteredPlayers = registeredPlayers;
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

	[StructLayout(LayoutKind.Explicit, Pack = 8)]
	internal struct SendInviteCallbackInfoInternal : ICallbackInfoInternal, IGettable<SendInviteCallbackInfo>
	{
		[FieldOffset(0)]
		private Result m_ResultCode;

		[FieldOffset(8)]
		private IntPtr m_ClientData;

		[FieldOffset(16)]
		private IntPtr m_LocalUserId;

		public IntPtr ClientDataPointer => m_ClientData;

		public void Get(out SendInviteCallbackInfo other)
		{
			other = default(SendInviteCallbackInfo);
			other.ResultCode = m_ResultCode;
			Helper.Get(m_ClientData, out object clientData);
			other.ClientData = clientData;
			Helper.Get(m_LocalUserId, out ProductUserId localUserId);
			other.LocalUserId = localUserId;
		}
	}

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnSendSessionNativeInviteRequestedCallbackInternal(ref SendSessionNativeInviteRequestedCallbackInfoInternal data);

	public delegate void OnSendSessionNativeInviteRequestedCallback(ref SendSessionNativeInviteRequestedCallbackInfo data);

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

	[StructLayout(LayoutKind.Explicit, Pack = 8)]
	internal struct SendSessionNativeInviteRequestedCallbackInfoInternal : ICallbackInfoInternal, IGettable<SendSessionNativeInviteRequestedCallbackInfo>
	{
		[FieldOffset(0)]
		private IntPtr m_ClientData;

		[FieldOffset(8)]
		private IntPtr m_LocalUserId;

		public IntPtr ClientDataPointer => m_ClientData;

		public void Get(out SendSessionNativeInviteRequestedCallbackInfo other)
		{
			other = default(SendSessionNativeInviteRequestedCallbackInfo);
			Helper.Get(m_ClientData, out object clientData);
			other.ClientData = clientData;
			Helper.Get(m_LocalUserId, out ProductUserId localUserId);
			other.LocalUserId = localUserId;
		}
	}

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnSessionInviteAcceptedCallbackInternal(ref SessionInviteAcceptedCallbackInfoInternal data);

	public delegate void OnSessionInviteAcceptedCallback(ref SessionInviteAcceptedCallbackInfo data);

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

	[StructLayout(LayoutKind.Explicit, Pack = 8)]
	internal struct SessionInviteAcceptedCallbackInfoInternal : ICallbackInfoInternal, IGettable<SessionInviteAcceptedCallbackInfo>
	{
		[FieldOffset(0)]
		private IntPtr m_ClientData;

		[FieldOffset(8)]
		private IntPtr m_LocalUserId;

		public IntPtr ClientDataPointer => m_ClientData;

		public void Get(out SessionInviteAcceptedCallbackInfo other)
		{
			other = default(SessionInviteAcceptedCallbackInfo);
			Helper.Get(m_ClientData, out object clientData);
			other.ClientData = clientData;
			Helper.Get(m_LocalUserId, out ProductUserId localUserId);
			other.LocalUserId = localUserId;
		}
	}

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnSessionInviteReceivedCallbackInternal(ref SessionInviteReceivedCallbackInfoInternal data);

	public delegate void OnSessionInviteReceivedCallback(ref SessionInviteReceivedCallbackInfo data);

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

	[StructLayout(LayoutKind.Explicit, Pack = 8)]
	internal struct SessionInviteReceivedCallbackInfoInternal : ICallbackInfoInternal, IGettable<SessionInviteReceivedCallbackInfo>
	{
		[FieldOffset(0)]
		private IntPtr m_ClientData;

		[FieldOffset(8)]
		private IntPtr m_LocalUserId;

		public IntPtr ClientDataPointer => m_ClientData;

		public void Get(out SessionInviteReceivedCallbackInfo other)
		{
			other = default(SessionInviteReceivedCallbackInfo);
			Helper.Get(m_ClientData, out object clientData);
			other.ClientData = clientData;
			Helper.Get(m_LocalUserId, out ProductUserId localUserId);
			other.LocalUserId = localUserId;
		}
	}

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnSessionInviteRejectedCallbackInternal(ref SessionInviteRejectedCallbackInfoInternal data);

	public delegate void OnSessionInviteRejectedCallback(ref SessionInviteRejectedCallbackInfo data);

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

	[StructLayout(LayoutKind.Explicit, Pack = 8)]
	internal struct SessionInviteRejectedCallbackInfoInternal : ICallbackInfoInternal, IGettable<SessionInviteRejectedCallbackInfo>
	{
		[FieldOffset(0)]
		private IntPtr m_ClientData;

		[FieldOffset(8)]
		private IntPtr m_LocalUserId;

		public IntPtr ClientDataPointer => m_ClientData;

		public void Get(out SessionInviteRejectedCallbackInfo other)
		{
			other = default(SessionInviteRejectedCallbackInfo);
			Helper.Get(m_ClientData, out object clientData);
			other.ClientData = clientData;
			Helper.Get(m_LocalUserId, out ProductUserId localUserId);
			other.LocalUserId = localUserId;
		}
	}

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnStartSessionCallbackInternal(ref StartSessionCallbackInfoInternal data);

	public delegate void OnStartSessionCallback(ref StartSessionCallbackInfo data);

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

	[StructLayout(LayoutKind.Explicit, Pack = 8)]
	internal struct StartSessionCallbackInfoInternal : ICallbackInfoInternal, IGettable<StartSessionCallbackInfo>
	{
		[FieldOffset(0)]
		private Result m_ResultCode;

		[FieldOffset(8)]
		private IntPtr m_ClientData;

		[FieldOffset(16)]
		private IntPtr m_LocalUserId;

		public IntPtr ClientDataPointer => m_ClientData;

		public void Get(out StartSessionCallbackInfo other)
		{
			other = default(StartSessionCallbackInfo);
			other.ResultCode = m_ResultCode;
			Helper.Get(m_ClientData, out object clientData);
			other.ClientData = clientData;
			Helper.Get(m_LocalUserId, out ProductUserId localUserId);
			other.LocalUserId = localUserId;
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

	[StructLayout(LayoutKind.Explicit, Pack = 8)]
	internal struct UnregisterPlayersCallbackInfoInternal : ICallbackInfoInternal, IGettable<UnregisterPlayersCallbackInfo>
	{
		[FieldOffset(0)]
		private Result m_ResultCode;

		[FieldOffset(8)]
		private IntPtr m_ClientData;

		[FieldOffset(16)]
		private IntPtr m_LocalUserId;

		public IntPtr ClientDataPointer => m_ClientData;

		public void Get(out UnregisterPlayersCallbackInfo other)
		{
			other = default(UnregisterPlayersCallbackInfo);
			other.ResultCode = m_ResultCode;
			Helper.Get(m_ClientData, out object clientData);
			other.ClientData = clientData;
			Helper.Get(m_LocalUserId, out ProductUserId localUserId);
			other.LocalUserId = localUserId;
		}
	}

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnUpdateSessionCallbackInternal(ref UpdateSessionCallbackInfoInternal data);

	public delegate void OnUpdateSessionCallback(ref UpdateSessionCallbackInfo data);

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

	[StructLayout(LayoutKind.Explicit, Pack = 8)]
	internal struct UpdateSessionCallbackInfoInternal : ICallbackInfoInternal, IGettable<UpdateSessionCallbackInfo>
	{
		[FieldOffset(0)]
		private Result m_ResultCode;

		[FieldOffset(8)]
		private IntPtr m_ClientData;

		[FieldOffset(16)]
		private IntPtr m_LocalUserId;

		public IntPtr ClientDataPointer => m_ClientData;

		public void Get(out UpdateSessionCallbackInfo other)
		{
			other = default(UpdateSessionCallbackInfo);
			other.ResultCode = m_ResultCode;
			Helper.Get(m_ClientData, out object clientData);
			other.ClientData = clientData;
			Helper.Get(m_LocalUserId, out ProductUserId localUserId);
			other.LocalUserId = localUserId;
		}
	}
}
