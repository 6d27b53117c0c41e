using Handlers.Management.GameModeManagers;
using UnityEngine;

namespace Handlers.GameHandlers.SpecialBehaviour.SabotageHandlers
{
    /// <summary>
    /// The rules a sabotage follows in a mode: the kinds of manager it may hand work to.
    /// </summary>
    public static class ParticularRuleSabotage
    {
        public enum EnabledManagerType
        {
            ModeUpdater
        }
    }

    /// <summary>
    /// Finds the managers of the mode being played that sabotages work with.
    /// </summary>
    public static class GameModeSabotageHandler
    {
        /// <summary>The scene's first manager of the kind; null when there is none.</summary>
        public static MonoBehaviour GetFirstManagerOfType(ParticularRuleSabotage.EnabledManagerType type) => type switch
        {
            ParticularRuleSabotage.EnabledManagerType.ModeUpdater => Object.FindObjectOfType<ModeUpdater>(),
            _ => null
        };
    }
}
