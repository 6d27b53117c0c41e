using System;
using Managers;

namespace Objects.UI
{
    /// <summary>How a warning's two buttons look: alike, or the second one marked.</summary>
    public enum WarningButtonSettings
    {
        Same,
        Highlighted
    }

    /// <summary>A warning put to the player: its title and message, its buttons and what each does.</summary>
    public class WarningSettings
    {
        public string title;
        public string message;
        public WarningButtonSettings buttonSettings;

        private Action<bool, AudioManager.AudioClipType> firstButton;
        private Action<bool, AudioManager.AudioClipType> secondButton;

        /// <summary>What the first and the second button do (null: the button only closes).</summary>
        public void SetButtonCallBacks(Action<bool, AudioManager.AudioClipType> first, Action<bool, AudioManager.AudioClipType> second)
        {
            firstButton = first;
            secondButton = second;
        }

        /// <summary>The button of the index (0 or 1) was pressed.</summary>
        public void Press(int button, AudioManager.AudioClipType click = AudioManager.AudioClipType.Menu_NormalButton) =>
            (button == 0 ? firstButton : secondButton)?.Invoke(true, click);
    }

    /// <summary>
    /// Puts warnings to the player: one at a time, shown in the middle of the screen until the
    /// player answers it with one of its buttons.
    /// </summary>
    public static class WarningHandler
    {
        /// <summary>The warning waiting for an answer.</summary>
        public static WarningSettings Current { get; private set; }

        /// <summary>Raised when a warning is shown (the warning panel opens on it).</summary>
        public static event Action<WarningSettings> OnWarningShown;

        public static void NormalWarning(WarningSettings settings) => Show(settings);

        /// <summary>The warning asked before blocking a player's chat in a voice-chat room.</summary>
        public static void GlobalBlockChatWarning(WarningSettings settings) => Show(settings);

        /// <summary>The player pressed the button of the index on the current warning, which closes.</summary>
        public static void Answer(int button)
        {
            WarningSettings settings = Current;
            Current = null;
            settings?.Press(button);
        }

        private static void Show(WarningSettings settings)
        {
            Current = settings;
            UIManager.ShowCenterMessage(settings.title + "\n" + settings.message);
            OnWarningShown?.Invoke(settings);
        }
    }
}
