/*
 * Holds the native options for the toggle-friends button query; Set only writes the latest API
 * version, so Dispose is empty.
 */
namespace Epic.OnlineServices.UI
{
	using System;

	internal struct GetToggleFriendsButtonOptionsInternal : ISettable<GetToggleFriendsButtonOptions>, IDisposable
	{
		private int m_ApiVersion;

		public void Set(ref GetToggleFriendsButtonOptions other)
		{
			m_ApiVersion = UIInterface.GettogglefriendsbuttonApiLatest;
		}

		public void Dispose()
		{
		}
	}
}
