/*
 * Holds the native options for registering a display-settings listener; Set only records the
 * latest API version, so Dispose has nothing to free.
 */
namespace Epic.OnlineServices.UI
{
	using System;

	internal struct AddNotifyDisplaySettingsUpdatedOptionsInternal : ISettable<AddNotifyDisplaySettingsUpdatedOptions>, IDisposable
	{
		private int m_ApiVersion;

		public void Set(ref AddNotifyDisplaySettingsUpdatedOptions other)
		{
			m_ApiVersion = UIInterface.AddnotifydisplaysettingsupdatedApiLatest;
		}

		public void Dispose()
		{
		}
	}
}
