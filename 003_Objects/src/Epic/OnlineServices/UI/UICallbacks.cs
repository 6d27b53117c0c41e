/*
 * Converts UI callback payloads from the native layout into managed info structs. One is a
 * display-settings update with two flags; the other is a block-player notification that carries
 * client data and an Epic account.
 */
using System;
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.UI
{
	/// <summary>
	/// The client pointer fills bytes 0 to 7, and the two 32-bit ints follow at 8 and 12 with no
	/// padding between them.
	/// </summary>
	[StructLayout(LayoutKind.Explicit, Pack = 8)]
	internal struct OnDisplaySettingsUpdatedCallbackInfoInternal : ICallbackInfoInternal, IGettable<OnDisplaySettingsUpdatedCallbackInfo>
	{
		[FieldOffset(0)]
		private IntPtr m_ClientData;

		/// <summary>
		/// The native boolean arrives as an int; Get maps any nonzero value to true, so 1 or 2
		/// become true and only 0 becomes false.
		/// </summary>
		[FieldOffset(8)]
		private int m_IsVisible;

		[FieldOffset(12)]
		private int m_IsExclusiveInput;

		public IntPtr ClientDataPointer => m_ClientData;

		public void Get(out OnDisplaySettingsUpdatedCallbackInfo other)
		{
			other = default(OnDisplaySettingsUpdatedCallbackInfo);
			Helper.Get(m_ClientData, out object clientData);
			other.ClientData = clientData;
			other.IsVisible = m_IsVisible != 0;
			other.IsExclusiveInput = m_IsExclusiveInput != 0;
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

		/// <summary>
		/// Notifications carry no result code, so this always returns null.
		/// </summary>
		public Result? GetResultCode()
		{
			return null;
		}
	}

	internal struct OnShowBlockPlayerCallbackInfoInternal : ICallbackInfoInternal, IGettable<OnShowBlockPlayerCallbackInfo>
	{
		private NotificationInfoHeader m_Header;

		public IntPtr ClientDataPointer => m_Header.ClientData;

		public void Get(out OnShowBlockPlayerCallbackInfo other)
		{
			m_Header.Get(out object clientData, out EpicAccountId localUserId);
			other = new OnShowBlockPlayerCallbackInfo { ClientData = clientData, LocalUserId = localUserId };
		}
	}
}
