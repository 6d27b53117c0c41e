/*
 * Managed result of a device-id account transfer, with the result code, the caller's client data
 * and the local user id. Its internal counterpart sets these through the public setters.
 */
using System;
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.Connect
{
	[Serializable]
	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	public struct TransferDeviceIdAccountCallbackInfo : ICallbackInfo
	{
		private Result m_ResultCode;
		private object m_ClientData;

		private ProductUserId m_LocalUserId;

		public Result ResultCode
		{
			get
			{
				return m_ResultCode;
			}
			set
			{
				m_ResultCode = value;
			}
		}

		public object ClientData
		{
			get
			{
				return m_ClientData;
			}
			set
			{
				m_ClientData = value;
			}
		}

		public ProductUserId LocalUserId
		{
			get
			{
				return m_LocalUserId;
			}
			set
			{
				m_LocalUserId = value;
			}
		}

		public object GetClientData()
		{
			return m_ClientData;
		}

		public Result? GetResultCode()
		{
			// Only a non-success code is returned; Result.Success yields null, so callers test the
			// result for null to detect failure.
			if (m_ResultCode != Result.Success)
			{
				return m_ResultCode;
			}
			return null;
		}
	}
}
