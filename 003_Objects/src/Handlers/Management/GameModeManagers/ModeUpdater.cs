using UnityEngine;

namespace Handlers.Management.GameModeManagers
{
    /// <summary>
    /// A game mode's updater: the mode's rules that run while it is played.
    /// </summary>
    public abstract class ModeUpdater : MonoBehaviour
    {
        /// <summary>When the Mayan torches and bridge were last sabotaged (game time).</summary>
        public float mayanLightsTimer = -1f;
        public float mayanBridgeTimer = -1f;

        public void SetMayanLightsTimer(float time) => mayanLightsTimer = time;

        public void SetMayanBridgeTimer(float time) => mayanBridgeTimer = time;
    }

    /// <summary>The sheriff chase mode.</summary>
    public class SheriffChaseMode : ModeUpdater
    {
    }

    /// <summary>The prop hunt mode.</summary>
    public class PropHuntMode : ModeUpdater
    {
    }
}
