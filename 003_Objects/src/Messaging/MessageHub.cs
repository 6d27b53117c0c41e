using System;
using System.Collections.Generic;

namespace Messaging
{
    /// <summary>
    /// Where the messages go: the game's state (its flags, values and puzzles' statuses) answers the
    /// messages about it; every message is then passed on to the listeners.
    /// </summary>
    public static class MessageHub
    {
        public static readonly HashSet<string> Flags = new HashSet<string>();

        public static readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        /// <summary>The statuses each puzzle went through, by section and puzzle.</summary>
        public static readonly Dictionary<(string section, string puzzle), List<string>> PuzzleStatuses = new Dictionary<(string, string), List<string>>();

        /// <summary>Raised with each message sent, and its sender.</summary>
        public static event Action<Message, object> OnMessage;

        public static void Handle(Message message, object sender)
        {
            switch (message)
            {
                case ActionFlag flag when flag.flagName != null:
                    Flags.Add(flag.flagName);
                    break;
                case GetValue get:
                    message.responses = get.valueName != null && Values.TryGetValue(get.valueName, out object value) ? new[] { value } : new object[0];
                    break;
                case SetValue set when set.valueName != null:
                    Values[set.valueName] = set.setValue;
                    break;
                case PuzzleStatusUpdateRename rename:
                    if (!PuzzleStatuses.TryGetValue((rename.section, rename.puzzle), out List<string> statuses))
                        PuzzleStatuses[(rename.section, rename.puzzle)] = statuses = new List<string>();
                    statuses.Add(rename.status);
                    break;
                case PuzzleStatusQuery query:
                    message.responses = new object[] { PuzzleStatuses.TryGetValue((query.section, query.puzzle), out List<string> found) ? found.Count : 0 };
                    break;
            }
            OnMessage?.Invoke(message, sender);
        }
    }
}
