using System.Collections.Generic;

namespace Managers
{
    /// <summary>The bots in the game, by name: gives a bot's id from its name.</summary>
    public class BotsManager
    {
        public static BotsManager instance { get; } = new BotsManager();

        private readonly Dictionary<string, string> botIds = new Dictionary<string, string>();

        public string GetBotId(string _botName) =>
            _botName != null && botIds.TryGetValue(_botName, out string _id) ? _id : null;
    }
}
