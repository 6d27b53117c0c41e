using Handlers.GameHandlers.SpecialBehaviour;
using Photon.Pun;
using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// What the sandbox reads and sets on an entity: the local player's controller behind it, its
    /// side, whether the roofs are hidden for it and its fog of war state.
    /// </summary>
    public abstract partial class PlayableEntity
    {
        private EntityTaskChecker entityTaskChecker;

        /// <summary>The entity as the local player's controller; null for any other entity.</summary>
        public OwnedPlayerController localEntity => this as OwnedPlayerController;

        /// <summary>Whether the entity's role kills (the aggressor side).</summary>
        public bool isAggressor => GetRoleType.IsKiller();

        /// <summary>Whether the entity is the local player and this client hosts the game.</summary>
        public bool isLocalPlayerHost => IsLocal && PhotonNetwork.IsMasterClient;

        /// <summary>Whether the entity is a player (not a bot) of a sandbox game.</summary>
        public bool isSandboxPlayer => GameModeController.CurrentGameMode == EGameMode.Sandbox && !(this is AIController);

        /// <summary>Whether the sandbox hides the map's roofs for this entity.</summary>
        public bool roofIsInHiddenState;

        /// <summary>The entity's fog of war state, as the sandbox switches it.</summary>
        public EntityTaskChecker taskChecker => entityTaskChecker ??= new EntityTaskChecker(this);

        /// <summary>Shows or hides the map's roofs as roofIsInHiddenState says.</summary>
        public void UpdateRoofVisibility()
        {
            foreach (RoofOpacity roof in FindObjectsOfType<RoofOpacity>())
            {
                if (roof.spriteRenderer != null)
                    roof.spriteRenderer.enabled = !roofIsInHiddenState;
            }
        }

        /// <summary>Turns the fog of war on while the entity's state hides it, off otherwise.</summary>
        public void VisibilityChanged()
        {
            if (taskChecker.IsHidden)
                FogOfWar.Instance.Enable();
            else
                FogOfWar.Instance.Disable();
        }

        /// <summary>Leaves the hidden state: the fog of war state goes back to idle.</summary>
        public void RemoveHiddenState()
        {
            taskChecker.currentTaskState = ETaskState.Idle;
            taskChecker.pTaskState = ETaskState.Idle;
            VisibilityChanged();
        }
    }
}
