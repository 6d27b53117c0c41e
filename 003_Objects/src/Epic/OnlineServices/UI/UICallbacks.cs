using System;
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.UI
{
	[StructLayout(LayoutKind.Explicit, Pack = 8)]
	internal struct OnDisplaySettingsUpdatedCallbackInfoInternal : ICallbackInfoInternal, IGettable<OnDisplaySettingsUpdatedCallbackInfo>
	{
		[FieldOffset(0)]
		private Result m_ResultCode;

		[FieldOffset(8)]
		private IntPtr m_ClientData;

		[FieldOffset(16)]
		private IntPtr m_LocalUserId;

		public IntPtr ClientDataPointer => m_ClientData;

		public void Get(out OnDisplaySettingsUpdatedCallbackInfo other)
		{
			other = default(OnDisplaySettingsUpdatedCallbackInfo);
			other.ResultCode = m_ResultCode;
			Helper.Get(m_ClientData, out object clientData);
			other.ClientData = clientData;
			Helper.Get(m_LocalUserId, out EpicAccountId localUserId);
			other.LocalUserId = localUserId;
		}
	}

	public delegate void OnShowBlockPlayerCallback(ref OnShowBlockPlayerCallbackInfo data);

	public struct OnShowBlockPlayerCallbackInfo : ICallbackInfo
	{
		public object ClientData { get; set; }

		public EpicAccountId LocalUserId { get; set; }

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
	internal struct OnShowBlockPlayerCallbackInfoInternal : ICallbackInfoInternal, IGettable<OnShowBlockPlayerCallbackInfo>
	{
		[FieldOffset(0)]
		private IntPtr m_ClientData;

		[FieldOffset(8)]
		private IntPtr m_LocalUserId;

		public IntPtr ClientDataPointer => m_ClientData;

		public void Get(out OnShowBlockPlayerCallbackInfo other)
		{
			other = default(OnShowBlockPlayerCallbackInfo);
			Helper.Get(m_ClientData, out object clientData);
			other.ClientData = clientData;
			Helper.Get(m_LocalUserId, out EpicAccountId localUserId);
			other.LocalUserId = localUserId;
		}
	}
}
