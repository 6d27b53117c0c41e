using System;
using System.Collections;
using Handlers.CommonHandlers;
using UnityEngine;

namespace Managers.SettingsManagers
{
	public class SettingsKeybindManager : MonoBehaviour
	{
		[SerializeField]
		private KeybindHandler[] handlers;

		private KeybindHandler currentlySetting;

		/// <summary>
		/// A value of -1 marks that no rebinding wait is in progress.
		/// </summary>
		private float expiryTime = -1f;

		/// <summary>
		/// These six keys can never be assigned as bindings.
		/// </summary>
		private KeyCode[] blacklist = new KeyCode[6]
		{
			KeyCode.Escape,
			KeyCode.F1,
			KeyCode.F2,
			KeyCode.F3,
			KeyCode.F4,
			KeyCode.F5
		};

		/// <summary>
		/// Seconds a rebinding waits for a key before it gives up.
		/// </summary>
		private const float WaitSeconds = 5f;

		/// <summary>
		/// Shows each handler the key now bound to its control.
		/// </summary>
		public void SetupKeys()
		{
			foreach (KeybindHandler handler in handlers)
			{
				GeneralSettings.Keybinds.TryGetValue(handler.type, out KeyCode keyCode);
				handler.value = keyCode;
			}
		}

		/// <summary>
		/// Waits for the next key pressed and binds it to the handler's control; blacklisted keys and the
		/// handler's exception keys are ignored. Gives up after WaitSeconds, or when another rebinding starts.
		/// </summary>
		public IEnumerator WaitForKeybind(KeybindHandler handler)
		{
			currentlySetting = handler;
			expiryTime = Time.time + WaitSeconds;
			while (currentlySetting == handler && Time.time < expiryTime)
			{
				yield return null;
				foreach (KeyCode code in Enum.GetValues(typeof(KeyCode)))
				{
					if (code == KeyCode.None || !Input.GetKeyDown(code) || Array.IndexOf(blacklist, code) >= 0 ||
						(handler.execptionKeys != null && Array.IndexOf(handler.execptionKeys, code) >= 0)) continue;
					handler.SetKeybind(code);
					expiryTime = -1f;
					break;
				}
			}
			if (currentlySetting == handler)
			{
				currentlySetting = null;
				expiryTime = -1f;
			}
		}
	}
}
