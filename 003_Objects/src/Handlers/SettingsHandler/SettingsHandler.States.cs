using System.Collections.Generic;

namespace Handlers.SettingsHandler;

/// <summary>The settings' states: a toggle is on or off, a cycling setting holds its step (by name or by index).</summary>
public partial class SettingsHandler
{
	private readonly Dictionary<string, int> states = new Dictionary<string, int>();

	public void SetState(string setting, int state) => states[setting] = state;

	/// <summary>Sets the setting at that index of the settings list.</summary>
	public void SetState(int index, int state) => SetState(index.ToString(), state);

	public void SetToggle(string setting, bool on) => SetState(setting, on ? 1 : 0);
}
