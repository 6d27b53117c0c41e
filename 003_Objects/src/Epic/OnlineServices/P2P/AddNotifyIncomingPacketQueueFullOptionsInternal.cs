/*
 * Builds the native form of the incoming-packet-queue-full subscription options, which holds only
 * an API version: Set stamps the latest version, and Dispose has nothing to release.
 */
using System;
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.P2P
{
	[StructLayout(LayoutKind.Explicit, Pack = 8)]
	internal struct AddNotifyIncomingPacketQueueFullOptionsInternal : ISettable<AddNotifyIncomingPacketQueueFullOptions>, IDisposable
	{
		[FieldOffset(0)]
		private int m_ApiVersion;

		public void Set(ref AddNotifyIncomingPacketQueueFullOptions other)
		{
			m_ApiVersion = P2PInterface.AddnotifyincomingpacketqueuefullApiLatest;
		}

		public void Dispose()
		{
		}
	}
}
