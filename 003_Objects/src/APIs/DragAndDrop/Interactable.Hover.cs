using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;
using UnityEngine.Events;

namespace APIs.DragAndDrop
{
    public partial class Interactable
    {
        /// <summary>
        /// Raised when the players in reach change, with the players now in reach (none when the
        /// last one left).
        /// </summary>
        public UnityEvent<List<PlayableEntity>> OnHover = new UnityEvent<List<PlayableEntity>>();

        /// <summary>Raised when a player in reach uses it (E, or the HUD's use button), with the players in reach.</summary>
        public UnityEvent<List<PlayableEntity>> OnAction = new UnityEvent<List<PlayableEntity>>();

        private bool hovered;

        private void LateUpdate()
        {
            bool inReach = isActiveAndEnabled && interactable && !disableAllInteractables && TryGetCurrentProximity(out _);
            List<PlayableEntity> controllers = new List<PlayableEntity>();
            if (inReach && PlayableEntity.Instance != null)
                controllers.Add(PlayableEntity.Instance);
            if (inReach != hovered)
            {
                hovered = inReach;
                OnHover.Invoke(controllers);
            }
        }
    }
}
