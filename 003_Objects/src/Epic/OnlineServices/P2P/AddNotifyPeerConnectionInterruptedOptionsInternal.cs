/*
 * Turns managed connection-interrupted subscription options into a fixed native layout. Set must
 * fill it before use, and Dispose frees the two marshaled pointers afterwards.
 */
using System;
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.P2P
{
	[StructLayout(LayoutKind.Explicit, Pack = 8)]
	internal struct AddNotifyPeerConnectionInterruptedOptionsInternal : ISettable<AddNotifyPeerConnectionInterruptedOptions>, IDisposable
	{
		[FieldOffset(0)]
		private int m_ApiVersion;

		[FieldOffset(8)]
		private IntPtr m_LocalUserId;

		/// <summary>
		/// Offsets 0, 8 and 16 place an int version followed by two 8-byte-aligned pointers.
		/// </summary>
		[FieldOffset(16)]
		private IntPtr m_SocketId;

		public void Set(ref AddNotifyPeerConnectionInterruptedOptions other)
		{
			m_ApiVersion = P2PInterface.AddnotifypeerconnectioninterruptedApiLatest;
			Helper.TryMarshalSet(ref m_LocalUserId, other.LocalUserId);
			// A null SocketId skips marshalling, leaving the field at its previous value.
			if (other.SocketId != null)
			{
				Helper.TryMarshalSet<SocketIdInternal, SocketId>(ref m_SocketId, other.SocketId);
			}
		}

		public void Dispose()
		{
			Helper.TryMarshalDispose(ref m_LocalUserId);
			Helper.TryMarshalDispose(ref m_SocketId);
		}
	}
}
