/*
 * Holds an InputStateButtonFlags combination and copies it into a sequential, 8-byte packed struct
 * stamped with the latest matching API version.
 */
using System;
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.UI
{
	public struct SetToggleFriendsButtonOptions
	{
		public InputStateButtonFlags ButtonCombination { readonly get; set; }
	}
	
	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	internal struct SetToggleFriendsButtonOptionsInternal : ISettable<SetToggleFriendsButtonOptions>, IDisposable
	{
		private int m_ApiVersion;
		private InputStateButtonFlags m_ButtonCombination;
		
		public void Set(ref SetToggleFriendsButtonOptions other)
		{
			// The version field is written on every Set call, so callers never supply it.
			m_ApiVersion = UIInterface.SettogglefriendsbuttonApiLatest;
			m_ButtonCombination = other.ButtonCombination;
		}

		public void Dispose()
		{
		}
	}
}
