/*
 * Holds the microphone input mode, the icons for voice, push-to-talk and deafened states, and
 * flags for client mute, deafen and mic button state.
 */
using UnityEngine;

namespace Managers.SettingsManagers
{
	public partial class MicInputManager : MonoBehaviour
	{
		/// <summary>
		/// Backed by a byte, so each mode fits in one byte.
		/// </summary>
		public enum EMicInputType : byte
		{
			VoiceActivity,
			PushToTalk,
			PushToMute
		}

		public EMicInputType inputType;

		public Sprite voiceActivitySprite;

		public Sprite voiceActivitySpriteMuted;

		public Sprite pushToTalkSprite;

		public Sprite deafenedSprite;

		public Sprite deafenedDisabledSprite;

		private bool enabled;

		public bool isClientMuted;

		public bool isDeafened;

		private bool isMicButtonPressed;
	}
}
