/*
 * Holds the native options for adding a memory monitor listener; Set records only the latest API
 * version and Dispose frees nothing.
 */
namespace Epic.OnlineServices.UI
{
	using System;

	internal struct AddNotifyMemoryMonitorOptionsInternal : ISettable<AddNotifyMemoryMonitorOptions>, IDisposable
	{
		private int m_ApiVersion;

		public void Set(ref AddNotifyMemoryMonitorOptions other)
		{
			m_ApiVersion = UIInterface.AddnotifymemorymonitorApiLatest;
		}

		public void Dispose()
		{
		}
	}
}
