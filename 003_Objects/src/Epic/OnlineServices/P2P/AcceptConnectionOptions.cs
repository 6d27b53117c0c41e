using System.Runtime.InteropServices;

namespace Epic.OnlineServices.P2P
{
	/// <summary>
	/// Identifies one incoming connection by local user, remote user and optional socket. A null
	/// SocketId means no socket was given.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	public struct AcceptConnectionOptions
	{
		/// <summary>
		/// The Product User ID of the local user who is accepting the incoming connection
		/// </summary>
		public ProductUserId LocalUserId { get; set; }

		/// <summary>
		/// The Product User ID of the remote peer that we'd like to accept traffic from
		/// </summary>
		public ProductUserId RemoteUserId { get; set; }

		/// <summary>
		/// A connection can be uniquely identified by the combination of <see cref="AddNotifyPeerConnectionRequestOptions.SocketId" />
		/// and RemoteUserId. In most cases, it is simpler to have one socket per remote user.
		/// </summary>
		public SocketId? SocketId { get; set; }
	}
}
