/*
 * Declares the Ecom callback delegates and info structs. Native code invokes each internal Cdecl
 * delegate with an internal struct read by ref, and that struct's Get builds the public struct the
 * managed delegate receives. All four operations here complete with a result. So each internal
 * struct starts with a CompletionInfoHeader, and each public struct holds a result code and an
 * EpicAccountId local user. Their GetResultCode passes the stored code through
 * Helper.GetResultCode instead of returning it directly.
 */
using System;
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.Ecom
{
	/// <summary>
	/// Cdecl is the calling convention the native side uses for this pointer; the struct arrives by
	/// ref and is read in place.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnQueryOffersCallbackInternal(ref QueryOffersCallbackInfoInternal data);

	/// <summary>
	/// The managed handler's form: it gets the converted public struct, by ref.
	/// </summary>
	public delegate void OnQueryOffersCallback(ref QueryOffersCallbackInfo data);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnQueryOwnershipBySandboxIdsCallbackInternal(ref QueryOwnershipBySandboxIdsCallbackInfoInternal data);

	public delegate void OnQueryOwnershipBySandboxIdsCallback(ref QueryOwnershipBySandboxIdsCallbackInfo data);

	/// <summary>
	/// Public form of the sandbox-id ownership result, filled by the internal struct's Get.
	/// </summary>
	public struct QueryOwnershipBySandboxIdsCallbackInfo : ICallbackInfo
	{
		public Result ResultCode { get; set; }

		public object ClientData { get; set; }

		public EpicAccountId LocalUserId { get; set; }

		public object GetClientData()
		{
			return ClientData;
		}

		public Result? GetResultCode()
		{
			// The stored code goes through Helper.GetResultCode, as in every public info in this
			// namespace.
			return Helper.GetResultCode(ResultCode);
		}
	}

	internal struct QueryOwnershipBySandboxIdsCallbackInfoInternal : ICallbackInfoInternal, IGettable<QueryOwnershipBySandboxIdsCallbackInfo>
	{
		/// <summary>
		/// The completion header is the only field, so result, client data and user are all this
		/// callback carries.
		/// </summary>
		private CompletionInfoHeader m_Header;

		public IntPtr ClientDataPointer => m_Header.ClientData;

		public void Get(out QueryOwnershipBySandboxIdsCallbackInfo other)
		{
			// The local user is read as an EpicAccountId, not the ProductUserId the Connect and
			// storage infos use.
			m_Header.Get(out Result resultCode, out object clientData, out EpicAccountId localUserId);
			other = new QueryOwnershipBySandboxIdsCallbackInfo { ResultCode = resultCode, ClientData = clientData, LocalUserId = localUserId };
		}
	}

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnQueryOwnershipCallbackInternal(ref QueryOwnershipCallbackInfoInternal data);

	public delegate void OnQueryOwnershipCallback(ref QueryOwnershipCallbackInfo data);

	public struct QueryOwnershipCallbackInfo : ICallbackInfo
	{
		public Result ResultCode { get; set; }

		public object ClientData { get; set; }

		public EpicAccountId LocalUserId { get; set; }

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
	/// Same shape as the sandbox-id version: a header and nothing more.
	/// </summary>
	internal struct QueryOwnershipCallbackInfoInternal : ICallbackInfoInternal, IGettable<QueryOwnershipCallbackInfo>
	{
		private CompletionInfoHeader m_Header;

		public IntPtr ClientDataPointer => m_Header.ClientData;

		public void Get(out QueryOwnershipCallbackInfo other)
		{
			m_Header.Get(out Result resultCode, out object clientData, out EpicAccountId localUserId);
			other = new QueryOwnershipCallbackInfo { ResultCode = resultCode, ClientData = clientData, LocalUserId = localUserId };
		}
	}

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnQueryOwnershipTokenCallbackInternal(ref QueryOwnershipTokenCallbackInfoInternal data);

	public delegate void OnQueryOwnershipTokenCallback(ref QueryOwnershipTokenCallbackInfo data);

	public struct QueryOwnershipTokenCallbackInfo : ICallbackInfo
	{
		public Result ResultCode { get; set; }

		public object ClientData { get; set; }

		public EpicAccountId LocalUserId { get; set; }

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
	/// Header only as well, so no token value travels in this info.
	/// </summary>
	internal struct QueryOwnershipTokenCallbackInfoInternal : ICallbackInfoInternal, IGettable<QueryOwnershipTokenCallbackInfo>
	{
		private CompletionInfoHeader m_Header;

		public IntPtr ClientDataPointer => m_Header.ClientData;

		public void Get(out QueryOwnershipTokenCallbackInfo other)
		{
			m_Header.Get(out Result resultCode, out object clientData, out EpicAccountId localUserId);
			other = new QueryOwnershipTokenCallbackInfo { ResultCode = resultCode, ClientData = clientData, LocalUserId = localUserId };
		}
	}

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnRedeemEntitlementsCallbackInternal(ref RedeemEntitlementsCallbackInfoInternal data);

	public delegate void OnRedeemEntitlementsCallback(ref RedeemEntitlementsCallbackInfo data);

	public struct RedeemEntitlementsCallbackInfo : ICallbackInfo
	{
		public Result ResultCode { get; set; }

		public object ClientData { get; set; }

		public EpicAccountId LocalUserId { get; set; }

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
	/// Header only: the info carries no list of redeemed entitlements.
	/// </summary>
	internal struct RedeemEntitlementsCallbackInfoInternal : ICallbackInfoInternal, IGettable<RedeemEntitlementsCallbackInfo>
	{
		private CompletionInfoHeader m_Header;

		public IntPtr ClientDataPointer => m_Header.ClientData;

		public void Get(out RedeemEntitlementsCallbackInfo other)
		{
			// Copies the three header values field for field into the public struct.
			m_Header.Get(out Result resultCode, out object clientData, out EpicAccountId localUserId);
			other = new RedeemEntitlementsCallbackInfo { ResultCode = resultCode, ClientData = clientData, LocalUserId = localUserId };
		}
	}
}
