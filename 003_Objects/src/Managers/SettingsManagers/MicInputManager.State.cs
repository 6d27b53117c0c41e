using Utilities;

namespace Managers.SettingsManagers
{
	/// <summary>
	/// The mic's input type, mute and deafen state as the mic widgets read them.
	/// </summary>
	public partial class MicInputManager
	{
		public static MicInputManager Instance { get; private set; }

		/// <summary>A spectator's mute is hidden from the mic widgets.</summary>
		public static bool _camouflageMuteForSpectator;

		/// <summary>The input type, as a value the widgets listen to; kept equal to inputType.</summary>
		public readonly CachedProperty<EMicInputType> CachedMicInputType = new CachedProperty<EMicInputType>();

		/// <summary>On push-to-talk, the player unmuted: the mic stays open without the key.</summary>
		public bool UnmuteOverridePtt;

		public EMicInputType InputType
		{
			get => inputType;
			set
			{
				inputType = value;
				CachedMicInputType.Value = value;
			}
		}

		public bool Muted
		{
			get => isClientMuted;
			set => isClientMuted = value;
		}

		public bool Deafened
		{
			get => isDeafened;
			set => isDeafened = value;
		}

		/// <summary>The input type, and whether push-to-talk is overridden by an unmute.</summary>
		public EMicInputType GetInputType(out bool overridePtt)
		{
			overridePtt = UnmuteOverridePtt;
			return inputType;
		}

		private void Awake()
		{
			Instance = this;
			CachedMicInputType.Value = inputType;
		}
	}
}
