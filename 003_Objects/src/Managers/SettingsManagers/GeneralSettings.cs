using System.Collections.Generic;
using Newtonsoft.Json;
using Objects;
using UnityEngine;

namespace Managers.SettingsManagers
{
	/// <summary>
	/// The player's general settings (keyboard bindings, controller use), kept in PlayerPrefs.
	/// </summary>
	public static class GeneralSettings
	{
		private const string KeybindsKey = "GeneralSettings.Keybinds";

		private const string JoystickKey = "GeneralSettings.Joystick";

		/// <summary>
		/// The bound key of each control that has one, read from PlayerPrefs at first use.
		/// </summary>
		public static Dictionary<Keybind, KeyCode> Keybinds = JsonConvert.DeserializeObject<Dictionary<Keybind, KeyCode>>(
			PlayerPrefs.GetString(KeybindsKey, "{}")) ?? new Dictionary<Keybind, KeyCode>();

		public static void ResaveAllSettings()
		{
			PlayerPrefs.SetString(KeybindsKey, JsonConvert.SerializeObject(Keybinds));
			PlayerPrefs.SetInt(JoystickKey, Controller.joystick.Value ? 1 : 0);
			PlayerPrefs.Save();
		}

		public static class Controller
		{
			/// <summary>
			/// Whether the player plays with a controller (glyphs are shown instead of keys).
			/// </summary>
			public static readonly Setting joystick = new Setting { Value = PlayerPrefs.GetInt(JoystickKey, 0) == 1 };
		}

		public class Setting
		{
			public bool Value;
		}
	}
}
