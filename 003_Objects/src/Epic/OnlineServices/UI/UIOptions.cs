using System;

namespace Epic.OnlineServices.UI
{
	/// <summary>
	/// The UI calls below take no settings; their options carry only the API version.
	/// </summary>
	public struct AddNotifyDisplaySettingsUpdatedOptions
	{
	}

	public struct AddNotifyMemoryMonitorOptions
	{
	}

	public struct GetToggleFriendsButtonOptions
	{
	}

	public struct GetToggleFriendsKeyOptions
	{
	}

	public struct IsSocialOverlayPausedOptions
	{
	}

	/// <summary>
	/// The key and modifiers that toggle the friends overlay.
	/// </summary>
	[Flags]
	public enum KeyCombination
	{
		None = 0
	}

	/// <summary>
	/// The controller buttons that toggle the friends overlay.
	/// </summary>
	[Flags]
	public enum InputStateButtonFlags
	{
		None = 0
	}

	/// <summary>
	/// The screen corner where the overlay shows its notifications.
	/// </summary>
	public enum NotificationLocation
	{
		TopLeft,
		TopRight,
		BottomLeft,
		BottomRight
	}
}
