/*
 * Shows a player's body sprite and display name in a fading overlay. Update hides the overlay when
 * the canvas group is not interactable outside a state change, or when no player passes
 * CheckToShowPlayer. Otherwise Update copies the sprite and name every frame. The player setter
 * records whether the assigned value was null, and every hiding path clears that flag. Hide hands
 * two callbacks, both of which deactivate the object, to a 0.6 second EaseInEaseOut transition;
 * one of them also clears the player and the state flags.
 */
using Handlers.GameHandlers.PlayerHandlers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Handlers.GameHandlers.TransitionHandlers {
    public partial class TransitionOverlayHandler : MonoBehaviour {
        public Image                             goose;
        public TextMeshProUGUI                   name;
        public CanvasGroup                       canvasGroup;
        public RectTransform                     rectTransform;
        private RectTransform layoutRectTransform;
        
        private bool                    changingState;
        private PlayableEntity _player;

        /// <summary>
        /// Setting the player also records whether the new value is null, which CheckToShowPlayer
        /// reads.
        /// </summary>
        public PlayableEntity player {
            get      => _player;
            set {
                _player           = value;
                isPlayerNull = player   == null;
            }
        }

        private                 bool isPlayerNull;
        private void Awake() {
            canvasGroup.alpha = 0;
        }

        public void Update() {
            // Outside a state change, a non-interactable group stays fully transparent.
            if (!canvasGroup.interactable && !changingState) {
                canvasGroup.alpha        = 0;
                isPlayerNull = false;
                return;
            }

            if (!CheckToShowPlayer(player)) {
                canvasGroup.alpha        = 0;
                isPlayerNull = false;
                return;
            }

            // Refreshed every frame, so changes to the player's sprite or name show up without
            // reassigning the player.
            goose.sprite = player.sprites.bodySprite;
            name.text    = player.playerInfo.displayName;

            // Full opacity is forced only outside a state change. During one, alpha is left to the
            // transition, and Hide runs once alpha reaches zero.
            if (!changingState) {
                canvasGroup.alpha = 1;
            }
            else if (canvasGroup.alpha <= 0) {
                Hide();
            }
        }

        private bool CheckToShowPlayer(PlayableEntity player) {
            // A null player whose flag is still set does not pass, and the flag is then cleared.
            if (player == null && isPlayerNull) {
                isPlayerNull = false;
                return false;
            }
            else {
                // A null player is never shown, and a non-null player is also rejected while
                // isPlayerNull is set.
                if (player   == null) return false;
                if (isPlayerNull) return false;
            }

            return true;
        }

        /// <summary>
        /// Clears the flag so a re-enabled overlay does not start out rejecting its player.
        /// </summary>
        private void OnDisable() {
            isPlayerNull = false;
        }

        private void Hide() {
            UITransition.OpenClose(canvasGroup,
                () => {
                    changingState = true;
                    transform.gameObject.SetActive(false);
                },
                () => {
                    transform.gameObject.SetActive(false);
                    player            = null;
                    changingState     = false;
                    isPlayerNull = false;
                },
                0.6f,
                false,
                false,
                false,
                UITransition.LerpStyle.EaseInEaseOut);
        }
    }
}
