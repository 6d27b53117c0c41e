using System.Collections.Generic;

namespace Handlers.GameHandlers
{
    public enum SettingsType
    {
        ChatVisibilityOption,
        SabotageOption,
        GameplayOption
    }

    /// <summary>Whether the chat is shown over the game.</summary>
    public class ChatVisibilityOptions
    {
        public bool IsChatOn;
    }

    /// <summary>
    /// The match's option groups, one per settings type; a group not set yet is its defaults.
    /// </summary>
    public partial class SettingsHandler
    {
        public static SettingsHandler Instance { get; } = new SettingsHandler();

        private readonly Dictionary<SettingsType, object> values = new Dictionary<SettingsType, object>();

        public T GetValue<T>(SettingsType type) where T : new()
        {
            if (!values.TryGetValue(type, out var value))
                values[type] = value = new T();
            return (T)value;
        }
    }
}
