using System.Runtime.InteropServices;

namespace Epic.OnlineServices.P2P
{
	/// <summary>
	/// ClearPacketQueueOptionsInternal.Set always marshals both user IDs. A null SocketId leaves
	/// the native socket pointer unset.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	public struct ClearPacketQueueOptions
	{
		/// <summary>
		/// The Product User ID of the local user
		/// </summary>
		public ProductUserId LocalUserId { get; set; }

		/// <summary>
		/// The Product User ID of the remote peer
		/// </summary>
		public ProductUserId RemoteUserId { get; set; }

		/// <summary>
		/// A connection can be uniquely identified by the combination of SocketId
		/// and RemoteUserId. In most cases, it is simpler to have one socket per remote user.
		/// </summary>
		public SocketId? SocketId { get; set; }
	}
}
