using System;
using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

namespace Handlers.GameHandlers.VentHandlers
{
    /// <summary>
    /// How far a vent is open.
    /// </summary>
    public enum EVentState
    {
        Off,
        Slow,
        Half,
        Full
    }

    /// <summary>
    /// The vent as entities use it: its open state, the anchor shown while nobody is inside, the
    /// entities moving through it, and the order players fall out of vents in.
    /// </summary>
    public partial class VentHandler
    {
        public enum EFallOrderType
        {
            Any,
            First,
            Last
        }

        public static EFallOrderType g_playerFellOrderType = EFallOrderType.Any;
        public static EVentState oldVentState = EVentState.Off;
        public static Action<PlayableEntity, bool> onPlayerEnterVentCallback;

        public EVentState VentState = EVentState.Off;
        public GameObject attachmentAnchorPoint;

        /// <summary>
        /// Entities whose move through this vent is still running.
        /// </summary>
        public readonly HashSet<PlayableEntity> theseAreJustBecauseWeDontWantlerpsBeingInterrupted = new HashSet<PlayableEntity>();

        public int openVentHash => OpenVent;

        /// <summary>
        /// The room the vent opens into.
        /// </summary>
        public string currentRoom => ventLocation;

        /// <summary>
        /// The local player uses the vent (in its reach): a player whose role can vent, while the vent may be used, goes
        /// into it; one already in it goes on to the vent it is joined to.
        /// </summary>
        public void Use()
        {
            PlayableEntity player = PlayableEntity.Instance;
            if (!interactable || player == null || player.PlayerRole == null || !player.PlayerRole.VentAllowed)
                return;
            if (CheckIfInside(player) && connectedVents.Length > 0)
                connectedVents[0].GoToVent();
            else
                GoToVent();
        }

        /// <summary>
        /// Whether the entity stands over the vent's own collider.
        /// </summary>
        public bool CheckIfInside(PlayableEntity entity)
        {
            var area = GetComponent<Collider2D>();
            return area != null && area.OverlapPoint(entity.transform.position);
        }
    }
}
