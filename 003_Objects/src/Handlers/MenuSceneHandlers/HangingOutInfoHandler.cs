using Objects;
using TMPro;
using UnityEngine;

namespace Handlers.MenuSceneHandlers
{
	public class HangingOutInfoHandler : MonoBehaviour
	{
		/// <summary>
		/// Unity serializes public fields, so this input field is assigned in the Inspector.
		/// </summary>
		public TMP_InputField topicIF;

		private int selectedGameMode;

		private void OnEnable()
		{
		}

		private void OnDisable()
		{
		}

		/// <summary>
		/// The default for _clawMachineSpawn is baked into each call site at compile time, so
		/// callers that omit it pass false even after this default changes.
		/// </summary>
		public HangingOutInfo GenerateHangingOutInfo(bool _clawMachineSpawn = false)
		{
			return default(HangingOutInfo);
		}

		public void SetHangingOutPanel(bool state)
		{
		}

		public void SetTopicInfoPlaceholderColor(Color newColor)
		{
		}

		public void OnPrivatePublicSettingChanged(bool isPrivate)
		{
		}

		private void OnModeSelected(object sender, GameModesData.ModeBubble modeBubble)
		{
		}
	}
}
