using System;
using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;
using Objects.PlayerRoles;
using UnityEngine;

namespace Managers
{
    /// <summary>The game's logger.</summary>
    public interface IGameLogger
    {
        void LogWarning(string message, string source);
    }

    /// <summary>Logs to the engine's console.</summary>
    public class ConsoleGameLogger : IGameLogger
    {
        public void LogWarning(string message, string source) => Debug.LogWarning("[" + source + "] " + message);
    }

    /// <summary>
    /// The services' options: whether the roles share only what is relevant to each player.
    /// </summary>
    public class ServicesOptions
    {
        public bool ShareOnlyRelevantInfo;
    }

    /// <summary>
    /// What each player knows of the others' roles.
    /// </summary>
    public class RoleDescriptionManager
    {
        private readonly Dictionary<PlayableEntity, GGDRole> shownRoles = new Dictionary<PlayableEntity, GGDRole>();

        /// <summary>The role the player shows as (its own when none was put over it).</summary>
        public GGDRole GetShownRole(PlayableEntity player) => shownRoles.TryGetValue(player, out var role) ? role : player?.PlayerRole;

        /// <summary>The player's role shows as the new one from now on.</summary>
        public void ChangeRoleInfos(PlayableEntity player, GGDRole oldRole, GGDRole newRole) => shownRoles[player] = newRole ?? oldRole;
    }

    /// <summary>
    /// The game's services by type: one of each (made when first asked for, or registered).
    /// </summary>
    public static class ServiceLocator
    {
        private static readonly Dictionary<Type, object> services = new Dictionary<Type, object>
        {
            { typeof(IGameLogger), new ConsoleGameLogger() }
        };

        public static void Register<T>(T service) => services[typeof(T)] = service;

        public static T Resolve<T>()
        {
            if (services.TryGetValue(typeof(T), out var service)) return (T)service;
            if (typeof(T).IsInterface || typeof(T).IsAbstract) return default;
            var made = (T)Activator.CreateInstance(typeof(T));
            services[typeof(T)] = made;
            return made;
        }
    }
}
