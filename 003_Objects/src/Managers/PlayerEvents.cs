using System;
using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;

namespace Managers
{
    /// <summary>
    /// The local player's events: its kill ability unlocking, a hunt starting, the game ending;
    /// the abilities it starts and ends, and the replication it sends for its role.
    /// </summary>
    public static partial class PlayerEvents
    {
        /// <summary>The kills a player needs before its kill ability unlocks.</summary>
        public const int KILLS_TO_UNLOCK = 5;

        public static event Action<bool> OnKillUnlocked;
        public static event Action<string> OnHuntStart;
        public static event Action OnEndGame;

        /// <summary>Raised with each replication the local player's role sends.</summary>
        public static event Action<Dictionary<byte, object>> OnReplicationDispatched;

        /// <summary>The local player's kill count changed: the kill ability unlocks on reaching the count needed.</summary>
        public static void KillRecorded(int killCount)
        {
            if (killCount == KILLS_TO_UNLOCK) OnKillUnlocked?.Invoke(true);
        }

        public static void LockKill() => OnKillUnlocked?.Invoke(false);

        public static void StartHunt(string huntId) => OnHuntStart?.Invoke(huntId);

        public static void EndGame() => OnEndGame?.Invoke();

        /// <summary>The local player starts the ability.</summary>
        public static void AddAbility(AbilityData ability) => PlayableEntity.Instance?.AddAbility(ability);

        /// <summary>The local player's ability of the type ends.</summary>
        public static void RemoveAbility(EAbilityType type) => PlayableEntity.Instance?.Controller.RemoveAbility(type);

        /// <summary>Sends the role's replication data to the other clients.</summary>
        public static void DispatchReplication(Dictionary<byte, object> data) => OnReplicationDispatched?.Invoke(data);
    }
}
