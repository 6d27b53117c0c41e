using System;
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.P2P
{
	/// <summary>
	/// Names the socket a peer-to-peer connection runs on.
	/// </summary>
	public struct SocketId
	{
		public Utf8String SocketName { get; set; }
	}

	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	internal struct SocketIdInternal : ISettable<SocketId>, IDisposable
	{
		private int m_ApiVersion;

		private IntPtr m_SocketName;

		public void Set(ref SocketId other)
		{
			m_ApiVersion = 1;
			Helper.Set(other.SocketName, ref m_SocketName);
		}

		public void Dispose()
		{
			Helper.Dispose(ref m_SocketName);
		}
	}

	/// <summary>
	/// Registering for a full incoming queue takes no settings beyond the API version.
	/// </summary>
	public struct AddNotifyIncomingPacketQueueFullOptions
	{
	}
}
