using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

namespace Objects.PlayerRoles.Classic
{
    /// <summary>
    /// The classic role's view of its holder: its entity, tasks, vent, the room it walks into,
    /// the properties the role keeps, and the outline it shows.
    /// </summary>
    public abstract partial class ClassicRole
    {
        private readonly Dictionary<string, object> roleProperties = new Dictionary<string, object>();

        /// <summary>Raised with the room's name when the holder walks into another room.</summary>
        public Action<string> OnRoomChanged;

        /// <summary>The holder's entity.</summary>
        public PlayableEntity Entity => Owner;

        /// <summary>The tasks the role hands its holder.</summary>
        public List<RoleTask> tasks => Owner != null ? Owner.GetCustomRoleTasks() : new List<RoleTask>();

        public bool InVent => Owner != null && Owner.InVent;

        /// <summary>Whether this client runs the match (the master client; always when offline).</summary>
        protected bool isServer => !Photon.Pun.PhotonNetwork.InRoom || Photon.Pun.PhotonNetwork.IsMasterClient;

        /// <summary>The holder's abilities.</summary>
        public AbilityController Controller => Owner != null ? Owner.Controller : null;

        /// <summary>The map's vents (the "Vents" object); the role's own object on maps without one.</summary>
        public Transform Vents => GameObject.Find("Vents")?.transform ?? transform;

        /// <summary>The colour of the holder's outline.</summary>
        public Color OutlineColor { get; private set; } = Color.clear;

        /// <summary>A value the role keeps by key (null when unset).</summary>
        public object this[string key]
        {
            get => roleProperties.TryGetValue(key, out var value) ? value : null;
            set => roleProperties[key] = value;
        }

        /// <summary>Tells the role its holder walked into the room.</summary>
        public void ChangeRoom(string roomName) => OnRoomChanged?.Invoke(roomName);

        /// <summary>Puts the properties on the holder's player for every client to read.</summary>
        protected void SetPropertyInProxy(Hashtable properties) => PlayerControl?.SetCustomProperties(properties);

        protected void SetOutlineColor(Color color) => OutlineColor = color;
    }
}

/// <summary>
/// Removals that don't mind a missing element.
/// </summary>
public static class ListExtensions
{
    /// <summary>Removes the element when it is not null; false when nothing was removed.</summary>
    public static bool SafeRemove<T>(this List<T> list, T item) where T : class => item != null && list.Remove(item);
}
