using System;
using System.Collections.Generic;
using GooseGoosePlugin.Engine.AI;

namespace Managers.GameManagers
{
    /// <summary>
    /// The game mode's events for static listeners (the match's game start, round start and end, for
    /// the game manager of the scene), the mode's changes, and the mode's configuration.
    /// </summary>
    public partial class GameManager
    {
        /// <summary>The game's configuration: the kinds of AI the players' alignments may be.</summary>
        public class GameConfiguration
        {
            public class Config
            {
                public List<EAIEntityType> AlignementChoices = new List<EAIEntityType>();
            }

            public readonly Config GameConfig = new Config();
        }

        private static readonly Dictionary<Action, Action<bool>> roundStartListeners = new Dictionary<Action, Action<bool>>();

        public static readonly GameConfiguration GetConfig = new GameConfiguration();

        /// <summary>Raised with the new mode when the mode of play changes.</summary>
        public static event Action<EGameMode> OnGamemodeChangedEvents;

        public static event Action OnGamemodeStartGameEvents
        {
            add { if (Instance != null) Instance.OnGameStart += value; }
            remove { if (Instance != null) Instance.OnGameStart -= value; }
        }

        public static event Action OnGamemodeStartRoundEvents
        {
            add
            {
                if (Instance == null || value == null) return;
                Action<bool> listener = _ => value();
                roundStartListeners[value] = listener;
                Instance.OnRoundStart += listener;
            }
            remove
            {
                if (Instance != null && value != null && roundStartListeners.Remove(value, out Action<bool> listener))
                    Instance.OnRoundStart -= listener;
            }
        }

        public static event Action OnGamemodeEndGameEvents
        {
            add { if (Instance != null) Instance.OnGameEnd += value; }
            remove { if (Instance != null) Instance.OnGameEnd -= value; }
        }

        /// <summary>Any game's end (whatever its mode).</summary>
        public static event Action OnGenericEndGameEvents
        {
            add { if (Instance != null) Instance.OnGameEnd += value; }
            remove { if (Instance != null) Instance.OnGameEnd -= value; }
        }

        /// <summary>The match is played in the mode from now on; the listeners are told.</summary>
        public void ChangeGameMode(EGameMode mode)
        {
            modeOfPlay = mode;
            OnGamemodeChangedEvents?.Invoke(mode);
        }
    }
}
