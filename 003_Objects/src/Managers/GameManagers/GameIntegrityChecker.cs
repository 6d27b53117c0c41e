using System;
using System.Collections;
using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

namespace Managers.GameManagers
{
    /// <summary>
    /// Keeps the match's kill contexts honest: whether the local player or a decoy egg is being hit
    /// by the bus right now, and runs the kills and smashes those contexts call for.
    /// </summary>
    public class GameIntegrityChecker : Singleton<GameIntegrityChecker>
    {
        public bool enablePrintDebugLogs;
        public bool enableCriticalPrintDebugLogs;

        /// <summary>Whether the local player touches the bus this physics step.</summary>
        public bool killContext_PlayerIsBeingKilledByBus;

        /// <summary>Whether a decoy egg touches the bus this physics step.</summary>
        public bool Easter_EggIsBeingSmashedByBus;

        /// <summary>The decoy eggs this client controls.</summary>
        public readonly List<EggSpawn> Easter_DecoyEggsInGame = new List<EggSpawn>();

        /// <summary>While set, a corruption change just happened and the janitor's teleport is held.</summary>
        public bool JanitorTeleportOverride { get; private set; }

        /// <summary>
        /// Kills the player of the object on the next frame (if still alive), by the named killer;
        /// the reason is logged.
        /// </summary>
        public IEnumerator KillOtherPlayer(GameObject target, Vector3 position, int killerViewId, string killerName, string reason)
        {
            yield return null;
            var entity = target != null ? target.GetComponent<PlayableEntity>() : null;
            if (entity == null || entity.IsDead)
                yield break;
            entity.SetDead(true);
            entity.KilledBy = killerName;
            if (enablePrintDebugLogs)
                Debug.Log($"[GameIntegrityChecker] {entity.Nickname} killed by {killerName} (view {killerViewId}) at {position}: {reason}");
        }

        /// <summary>Hatches the decoy egg on the next frame and stops tracking it.</summary>
        public IEnumerator SmashEgg(GameObject egg, int smasherViewId)
        {
            yield return null;
            var spawn = egg != null ? egg.GetComponent<EggSpawn>() : null;
            if (spawn == null || !Easter_DecoyEggsInGame.Remove(spawn))
                yield break;
            if (spawn.eggController != null)
                spawn.eggController.AnimateHatch();
        }

        /// <summary>
        /// Holds the janitor's teleport for the given seconds after a corruption change made at the
        /// given time (a later change extends the hold).
        /// </summary>
        public IEnumerator JanitorTeleportOverrideCheck(DateTime changedAt, float seconds)
        {
            JanitorTeleportOverride = true;
            lastOverride = changedAt;
            yield return new WaitForSeconds(seconds);
            if (lastOverride == changedAt)
                JanitorTeleportOverride = false;
        }

        private DateTime lastOverride;
    }
}
