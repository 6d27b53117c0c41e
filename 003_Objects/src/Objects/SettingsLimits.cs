/*
 * Rules for game settings, all keyed by string: the game modes allowed per map, the settings
 * excluded per map or offered per game mode, the limits per setting, and forced values.
 */
using System;
using System.Collections.Generic;

namespace Objects;

[Serializable]
public class SettingsLimits
{
	public Dictionary<string, EGameMode[]> gamemodesInMap = new Dictionary<string, EGameMode[]>();

	public Dictionary<string, string[]> excludedSettingsInMap = new Dictionary<string, string[]>();

	public Dictionary<string, string[]> settingsInGamemodes = new Dictionary<string, string[]>();

	public Dictionary<string, SettingLimit> settingsLimits = new Dictionary<string, SettingLimit>();

	public Dictionary<string, float> forcedSettings = new Dictionary<string, float>();

	/// <summary>
	/// Unlike the other forced-setting maps, this one holds string values.
	/// </summary>
	public Dictionary<string, string> forcedSettingsInPublicGames = new Dictionary<string, string>();

	public Dictionary<string, float> forcedSettingsInNonVoiceGames = new Dictionary<string, float>();
}
