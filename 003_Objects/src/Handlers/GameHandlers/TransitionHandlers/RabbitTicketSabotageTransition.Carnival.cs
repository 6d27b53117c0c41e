using System.Collections;
using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;
using Managers.GameManagers;
using UnityEngine;

namespace Handlers.GameHandlers.TransitionHandlers {
    /// <summary>
    /// The rabbit ticket sabotage's transition: the players it shows, the players collected to be
    /// turned into rabbits, and the local player's turn once it is collected.
    /// </summary>
    public partial class RabbitTicketSabotageTransition {
        private readonly List<string> transitionPlayerIds = new List<string>();
        private readonly HashSet<string> collectedPlayerIds = new HashSet<string>();

        /// <summary>Opens the transition on the players (by user id).</summary>
        public void OpenTransition(string[] playerIds) {
            transitionPlayerIds.Clear();
            transitionPlayerIds.AddRange(playerIds);
            SetPlayerInfo(playerIds);
            gameObject.SetActive(true);
        }

        /// <summary>Closes the transition; nobody is in it any more.</summary>
        public void CloseTransition() {
            transitionPlayerIds.Clear();
            gameObject.SetActive(false);
        }

        /// <summary>Whether the character's player is in the transition.</summary>
        public bool HasTransitionPlayer(PlayerCharacter character) {
            string id = UserIdOf(character);
            return id != null && transitionPlayerIds.Contains(id);
        }

        /// <summary>
        /// The character's body is gone (its player died) during the transition: the player leaves
        /// the transition and is not turned; with nobody left the transition closes.
        /// </summary>
        public void CorpseDestroyedDuringTransition(PlayerCharacter character) {
            string id = UserIdOf(character);
            transitionPlayerIds.Remove(id);
            collectedPlayerIds.Remove(id);
            if (transitionPlayerIds.Count == 0)
                CloseTransition();
        }

        /// <summary>Collects the player to be turned into a rabbit.</summary>
        public void CollectPlayerToTransform(PlayableEntity rabbitPlayer) {
            if (rabbitPlayer != null)
                collectedPlayerIds.Add(rabbitPlayer.UserID);
        }

        /// <summary>
        /// Waits, a frame at a time, until the local player is collected, and then turns it into a
        /// rabbit: the rabbit's animator and speed, with the map's transform effect where it stands.
        /// </summary>
        public IEnumerator CheckIfLocalPlayerIsARabbit() {
            while (PlayableEntity.Instance == null || !collectedPlayerIds.Contains(PlayableEntity.Instance.UserID))
                yield return null;

            PlayableEntity rabbit = PlayableEntity.Instance;
            CarnivalManager manager = CarnivalManager.Instance;
            if (manager == null)
                yield break;

            Animator animator = rabbit.GetComponentInChildren<Animator>();
            if (animator != null)
                animator.runtimeAnimatorController = manager.Rabbit_GetAnimatorController();
            if (manager.Rabbit_GetTransformEffect() != null)
                Instantiate(manager.Rabbit_GetTransformEffect(), rabbit.transform.position, Quaternion.identity);
            if (rabbit is PlayerController controller)
                controller.MovementSpeed = CarnivalManager.RABBIT_SPEED;
        }

        private static string UserIdOf(PlayerCharacter character) {
            PlayableEntity entity = character != null ? character.GetComponentInParent<PlayableEntity>() : null;
            return entity != null ? entity.UserID : null;
        }
    }
}
