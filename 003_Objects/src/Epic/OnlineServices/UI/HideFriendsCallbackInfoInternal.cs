/*
 * Mirrors the native result of hiding the friends overlay. Get builds the public struct by copying
 * the result code, resolving the client-data pointer back to its managed object and wrapping the
 * account pointer as an EpicAccountId.
 */
namespace Epic.OnlineServices.UI
{
	using System;
	using System.Runtime.InteropServices;

	/// <summary>
	/// Offsets 0, 8 and 16 fix the field positions, with the 4-byte result padded before the first
	/// pointer.
	/// </summary>
	[StructLayout(LayoutKind.Explicit, Pack = 8)]
	internal struct HideFriendsCallbackInfoInternal : ICallbackInfoInternal, IGettable<HideFriendsCallbackInfo>
	{
		[FieldOffset(0)]
		private Result m_ResultCode;
		[FieldOffset(8)]
		private IntPtr m_ClientData;
		[FieldOffset(16)]
		private IntPtr m_LocalUserId;

		/// <summary>
		/// Exposes the raw pointer, unconverted, for the ICallbackInfoInternal contract.
		/// </summary>
		public IntPtr ClientDataPointer
		{
			get
			{
				return m_ClientData;
			}
		}

		public void Get(out HideFriendsCallbackInfo other)
		{
			other = new HideFriendsCallbackInfo();
			other.ResultCode = m_ResultCode;
			object clientData;
			Helper.Get(m_ClientData, out clientData);
			other.ClientData = clientData;
			EpicAccountId localUserId;
			Helper.Get(m_LocalUserId, out localUserId);
			other.LocalUserId = localUserId;
		}
	}
}
