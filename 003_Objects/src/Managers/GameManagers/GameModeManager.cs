using System;
using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

namespace Managers.GameManagers
{
    /// <summary>
    /// Base of the game mode managers (ClassicManager, DraftManager, SandboxManager...): each is named
    /// after its mode.
    /// </summary>
    public abstract partial class GameModeManager : MonoBehaviour
    {
        /// <summary>
        /// The mode this manager runs, read from its name (FowlPlayManager runs FowlPlay).
        /// </summary>
        public EGameMode GetGameMode() => Enum.TryParse(GetType().Name.Replace("Manager", ""), out EGameMode mode) ? mode : EGameMode.None;

        public virtual void OnPlayerRoleChanged(PlayableEntity player)
        {
        }

        /// <summary>The game's end: the transition screen's spotlight shows the winning side (a mode with its own end screen overrides it).</summary>
        public virtual void OpenEndGameSpotlightScreen(RoleType winnerRole, string[] awards, string winExtraData,
            Dictionary<string, Dictionary<byte, int>> tasksCompleted, object[] playerEndStats, bool isReset)
        {
            if (Handlers.GameHandlers.TransitionHandlers.TransitionScreen.HasInstance)
                Handlers.GameHandlers.TransitionHandlers.TransitionScreen.Instance.SpotLightScreen(false, winnerRole, awards, winExtraData);
        }
    }
}
