/*
 * Mirrors a send-invite callback record in a sequential, 8-byte-packed struct. Get copies the
 * result code as is, turns each pointer field back into a managed value through Helper, and fills
 * SendInviteCallbackInfo.
 */
namespace Epic.OnlineServices.Friends
{
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 8)]
	internal struct SendInviteCallbackInfoInternal : ICallbackInfoInternal, IGettable<SendInviteCallbackInfo>
	{
		private Result m_ResultCode;

		private System.IntPtr m_ClientData;

		private System.IntPtr m_LocalUserId;

		private System.IntPtr m_TargetUserId;

		/// <summary>
		/// Exposes the raw client data pointer without converting it, unlike Get.
		/// </summary>
		public System.IntPtr ClientDataPointer
		{
			get
			{
				return m_ClientData;
			}
		}

		public void Get(out SendInviteCallbackInfo other)
		{
			// Because Get starts from default, any field it does not assign stays at its default
			// value.
			other = default(SendInviteCallbackInfo);
			other.ResultCode = m_ResultCode;
			Helper.Get(m_ClientData, out object clientData);
			other.ClientData = clientData;
			Helper.Get(m_LocalUserId, out EpicAccountId localUserId);
			other.LocalUserId = localUserId;
			Helper.Get(m_TargetUserId, out EpicAccountId targetUserId);
			other.TargetUserId = targetUserId;
		}
	}
}
