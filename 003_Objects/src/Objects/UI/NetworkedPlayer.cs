using System;

namespace Objects.UI
{
    /// <summary>
    /// What the network shares of a player's voice: the volume others hear the player at, whether
    /// the player is speaking, and whether the player's chat is blocked.
    /// </summary>
    [Serializable]
    public class NetworkedPlayer
    {
        /// <summary>The volume a player is heard at until it is changed (the slider's middle: 100 of 200).</summary>
        public const float DefaultVolume = 100f;

        public enum ChatStatus
        {
            None,
            Blocked
        }

        public int networkedVolume = (int)DefaultVolume;

        /// <summary>A <see cref="SpeechStatus"/> value.</summary>
        public int networkedSpeechStatus = (int)SpeechStatus.NotSpeaking;

        public ChatStatus chatStatus;
    }

    /// <summary>Whether a player is heard speaking.</summary>
    public enum SpeechStatus
    {
        NotSpeaking,
        Speaking
    }

    /// <summary>A player's voice chat: on, and blocked by the room.</summary>
    [Flags]
    public enum VoiceChatStatus
    {
        Off = 0,
        On = 1,
        Blocked = 2
    }
}
