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
			ModeSelectHandler.OnModeSelected += OnModeSelected;
		}

		private void OnDisable()
		{
			ModeSelectHandler.OnModeSelected -= OnModeSelected;
		}

		/// <summary>
		/// The default for _clawMachineSpawn is baked into each call site at compile time, so
		/// callers that omit it pass false even after this default changes.
		/// </summary>
		public HangingOutInfo GenerateHangingOutInfo(bool _clawMachineSpawn = false)
		{
			// The topic typed, trimmed; none when left empty.
			string topic = topicIF != null ? topicIF.text?.Trim() : null;
			return new HangingOutInfo(string.IsNullOrEmpty(topic) ? null : topic);
		}

		/// <summary>Shows the topic's field (the handler stays on to hear the mode chosen).</summary>
		public void SetHangingOutPanel(bool state)
		{
			if (topicIF != null) topicIF.gameObject.SetActive(state);
		}

		public void SetTopicInfoPlaceholderColor(Color newColor)
		{
			if (topicIF != null && topicIF.placeholder != null) topicIF.placeholder.color = newColor;
		}

		/// <summary>A topic is asked for a public hanging out room only.</summary>
		public void OnPrivatePublicSettingChanged(bool isPrivate)
		{
			SetHangingOutPanel(!isPrivate && selectedGameMode == (int)EGameMode.HangingOut);
		}

		private void OnModeSelected(object sender, GameModesData.ModeBubble modeBubble)
		{
			selectedGameMode = modeBubble.id;
		}
	}
}
