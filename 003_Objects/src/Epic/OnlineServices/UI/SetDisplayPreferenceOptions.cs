/*
 * Holds a notification location and copies it into a sequential, 8-byte packed struct stamped with
 * the latest display preference API version.
 */
using System;
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.UI
{
	public struct SetDisplayPreferenceOptions
	{
		public NotificationLocation NotificationLocation { readonly get; set; }
	}
	
	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	internal struct SetDisplayPreferenceOptionsInternal : ISettable<SetDisplayPreferenceOptions>, IDisposable
	{
		private int m_ApiVersion;
		private NotificationLocation m_NotificationLocation;
		
		public void Set(ref SetDisplayPreferenceOptions other)
		{
			m_ApiVersion = UIInterface.SetdisplaypreferenceApiLatest;
			m_NotificationLocation = other.NotificationLocation;
		}

		/// <summary>
		/// Empty because neither field owns a handle or buffer.
		/// </summary>
		public void Dispose()
		{
		}
	}
}
