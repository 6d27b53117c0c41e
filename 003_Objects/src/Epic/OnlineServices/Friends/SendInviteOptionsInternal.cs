namespace Epic.OnlineServices.Friends
{
	/// <summary>
	/// Field order and 8-byte packing must match the native options struct exactly.
	/// </summary>
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 8)]
	internal struct SendInviteOptionsInternal : ISettable<SendInviteOptions>, System.IDisposable
	{
		private int m_ApiVersion;

		private System.IntPtr m_LocalUserId;

		private System.IntPtr m_TargetUserId;

		public void Set(ref SendInviteOptions other)
		{
		}

		public void Dispose()
		{
		}
	}
}
