using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>A bot's settings: the name it is shown under.</summary>
    public class BotInfo : MonoBehaviour
    {
        [System.Serializable]
        public class BotSettings
        {
            public string displayName;
        }

        public BotSettings settings = new BotSettings();
    }

    /// <summary>What the chat shows of a player: its user id, names, colour and whether it is a bot.</summary>
    public abstract partial class PlayableEntity
    {
        public string PlayerUID => UserID;
        public string GetUID => UserID;
        public string GetNameFromUID => Name;
        public string DisplayName => Name;

        /// <summary>The player is disguised as another (a morph), under another name.</summary>
        public bool isSussyBaka => !string.IsNullOrEmpty(MorphName);

        /// <summary>The bot settings when the entity is a bot, else none.</summary>
        public BotInfo botInfo => GetComponent<BotInfo>();

        /// <summary>The player's colour as an RGB hex (e.g. "FF0400").</summary>
        public string GetSenderColour() => ColorUtility.ToHtmlStringRGB(Color);
    }
}
