/*
 * Holds the native options for the social-overlay-paused query; Set only writes the latest API
 * version and Dispose frees nothing.
 */
namespace Epic.OnlineServices.UI
{
	using System;

	internal struct IsSocialOverlayPausedOptionsInternal : ISettable<IsSocialOverlayPausedOptions>, IDisposable
	{
		private int m_ApiVersion;

		public void Set(ref IsSocialOverlayPausedOptions other)
		{
			m_ApiVersion = UIInterface.IssocialoverlaypausedApiLatest;
		}

		public void Dispose()
		{
		}
	}
}
