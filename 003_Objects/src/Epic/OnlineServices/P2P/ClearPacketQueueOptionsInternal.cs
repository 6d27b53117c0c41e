/*
 * Turns managed clear-packet-queue options into a fixed native layout that names a local user, a
 * remote peer and an optional socket. Set marshals each one into its pointer field, and Dispose
 * frees all three.
 */
using System;
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.P2P
{
	[StructLayout(LayoutKind.Explicit, Pack = 8)]
	internal struct ClearPacketQueueOptionsInternal : ISettable<ClearPacketQueueOptions>, IDisposable
	{
		[FieldOffset(0)]
		private int m_ApiVersion;

		[FieldOffset(8)]
		private IntPtr m_LocalUserId;

		[FieldOffset(16)]
		private IntPtr m_RemoteUserId;

		/// <summary>
		/// Three pointers after the version sit at offsets 8, 16 and 24, each 8 bytes apart.
		/// </summary>
		[FieldOffset(24)]
		private IntPtr m_SocketId;

		public void Set(ref ClearPacketQueueOptions other)
		{
			m_ApiVersion = P2PInterface.ClearpacketqueueApiLatest;
			Helper.TryMarshalSet(ref m_LocalUserId, other.LocalUserId);
			Helper.TryMarshalSet(ref m_RemoteUserId, other.RemoteUserId);
			// Both user ids are always marshaled, but the socket only when one is given.
			if (other.SocketId != null)
			{
				Helper.TryMarshalSet<SocketIdInternal, SocketId>(ref m_SocketId, other.SocketId);
			}
		}

		/// <summary>
		/// All three pointer fields go through TryMarshalDispose, whether or not Set filled them.
		/// </summary>
		public void Dispose()
		{
			Helper.TryMarshalDispose(ref m_LocalUserId);
			Helper.TryMarshalDispose(ref m_RemoteUserId);
			Helper.TryMarshalDispose(ref m_SocketId);
		}
	}
}
