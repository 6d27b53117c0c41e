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
	}
}
