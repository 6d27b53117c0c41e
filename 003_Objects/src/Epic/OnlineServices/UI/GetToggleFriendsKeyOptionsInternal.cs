/*
 * Holds the native options for the toggle-friends key query; Set only writes the latest API
 * version, so Dispose is empty.
 */
namespace Epic.OnlineServices.UI
{
	using System;

	internal struct GetToggleFriendsKeyOptionsInternal : ISettable<GetToggleFriendsKeyOptions>, IDisposable
	{
		private int m_ApiVersion;

		public void Set(ref GetToggleFriendsKeyOptions other)
		{
			m_ApiVersion = UIInterface.GettogglefriendskeyApiLatest;
		}

		public void Dispose()
		{
		}
	}
}
