using System.Runtime.InteropServices;

namespace Epic.OnlineServices.P2P
{
	/// <summary>
	/// AddNotifyPeerConnectionRequestOptionsInternal.Set copies this. A null SocketId there leaves
	/// the native socket pointer unset.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	public struct AddNotifyPeerConnectionRequestOptions
	{
		/// <summary>
		/// The Product User ID of the local user who initiated this request
		/// </summary>
		public ProductUserId LocalUserId { get; set; }

		/// <summary>
		/// The connection is identified by the socket name and remote user
		/// </summary>
		public SocketId? SocketId { get; set; }
	}
}
