/*
 * Holds a KeyCombination and copies it into a sequential, 8-byte packed struct stamped with the
 * latest matching API version.
 */
using System;
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.UI
{
	public struct SetToggleFriendsKeyOptions
	{
		public KeyCombination KeyCombination { readonly get; set; }
	}
	
	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	internal struct SetToggleFriendsKeyOptionsInternal : ISettable<SetToggleFriendsKeyOptions>, IDisposable
	{
		private int m_ApiVersion;
		private KeyCombination m_KeyCombination;
		
		public void Set(ref SetToggleFriendsKeyOptions other)
		{
			m_ApiVersion = UIInterface.SettogglefriendskeyApiLatest;
			// The combination is copied as is, and Dispose is empty because nothing here needs
			// releasing.
			m_KeyCombination = other.KeyCombination;
		}

		public void Dispose()
		{
		}
	}
}
