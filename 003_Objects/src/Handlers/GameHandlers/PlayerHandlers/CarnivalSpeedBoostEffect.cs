/*
 * Animates two electricity sprite renderers that trail a player entity, cycling each through
 * exactly three sprites, and switches them on together with an after-image particle renderer.
 * Awake checks the references, picks the first sprite at random and caches each renderer's local
 * position as an offset, and SetPlayer supplies the entity. Each FixedUpdate pins both renderers
 * to the entity plus those offsets and ticks a countdown that drives the sprite changes.
 */
using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers {
    public class CarnivalSpeedBoostEffect : MonoBehaviour {
        private PlayableEntity player;

        [SerializeField] private SpriteRenderer electricityRenderer1;
        [SerializeField] private SpriteRenderer electricityRenderer2;
        [SerializeField] private ParticleSystemRenderer afterImageEffect;
        [SerializeField] private Sprite[] effectSprites;
        
        /// <summary>
        /// The countdown runs from 64 down to 0 and then reloads, so one cycle lasts 65 fixed
        /// steps. HALF_RESET_TIME is the midpoint where the second renderer first gets a sprite.
        /// </summary>
        private const byte RESET_TIME = 64;
        private const byte HALF_RESET_TIME = 32;
        /// <summary>
        /// Sprite indices wrap below the number of sprites, which Awake requires to be exactly 3.
        /// </summary>
        private const byte TRAIL_EFFECT_LENGTH = NUMBER_OF_EFFECTS;
        /// <summary>
        /// Sprites advance when the countdown is divisible by 7 and is not 0: 63, 56, ... 7, which
        /// is nine advances per cycle. The advances alternate between the two renderers, so the
        /// renderer that moves first flips from one cycle to the next.
        /// </summary>
        private const byte TIME_BETWEEN_FRAMES = 7;
        private const byte NUMBER_OF_EFFECTS = 3;
        
        private byte firstRendererSpriteIndex;
        private byte secondRendererSpriteIndex;
        private bool firstStep;
        private byte timer;
        private Vector2 firstRendererWorldLocation;
        private Vector2 secondRendererWorldLocation;

        #region Unity Callbacks

        private void Awake() {
            // If a renderer is missing or the sprite count is anything but 3, the component is
            // disabled, so FixedUpdate never runs.
            if (electricityRenderer1 == null || electricityRenderer2 == null || effectSprites.Length != NUMBER_OF_EFFECTS) {
                enabled = false;
            } else {
                //setup
                timer = RESET_TIME;
                firstRendererSpriteIndex = GenerateRandomTrailStart();
                firstStep = true;

                //set first sprites, but second is delayed (i think this is prettier than setting it simoultaniously)
                electricityRenderer1.sprite = effectSprites[firstRendererSpriteIndex];

                //reposition on playable
                ResetTrail();
                // These are read after ResetTrail. They become fixed offsets that FixedUpdate adds
                // to the entity's current positions on every step.
                firstRendererWorldLocation = electricityRenderer1.transform.localPosition;
                secondRendererWorldLocation = electricityRenderer2.transform.localPosition;

                //set visuals
                SetStatus(true);
            }
        }

        private void FixedUpdate() {
            //setup sprites to track pos, thus trail
            electricityRenderer1.transform.position = player.transform.position + (Vector3)firstRendererWorldLocation;
            electricityRenderer2.transform.position = player.AnimationController.transform.position + (Vector3)secondRendererWorldLocation;

            //delayed switch, to make second sprite follow the first one, which gives it a better trail effect
            if (timer == HALF_RESET_TIME) {
                // If the first index is 0, the second starts at 1. Otherwise it starts at a random
                // 0 to 2, which may equal the first.
                if(firstRendererSpriteIndex == 0) {
                    secondRendererSpriteIndex = 1;
                } else {
                    secondRendererSpriteIndex = GenerateRandomTrailStart();
                }

                electricityRenderer2.sprite = effectSprites[secondRendererSpriteIndex];
            }

            if(timer % TIME_BETWEEN_FRAMES == 0 && timer != 0) {
                if(firstStep) {
                    // Index 1 moves to 2. Index 2 or 0 becomes 0, and the second index advances
                    // instead, wrapping 2 back to 0. The second renderer's sprite is only redrawn
                    // on its own turn.
                    if(firstRendererSpriteIndex < TRAIL_EFFECT_LENGTH - 1 && firstRendererSpriteIndex != 0) {
                        firstRendererSpriteIndex++;
                    } else {
                        firstRendererSpriteIndex = 0;

                        if(secondRendererSpriteIndex < TRAIL_EFFECT_LENGTH - 1) {
                            secondRendererSpriteIndex++;
                        } else {
                            secondRendererSpriteIndex = 0;
                        }
                    }

                    electricityRenderer1.sprite = effectSprites[firstRendererSpriteIndex];
                    firstStep = false;
                } else {
                    if(secondRendererSpriteIndex < TRAIL_EFFECT_LENGTH - 1) {
                        secondRendererSpriteIndex++;
                    } else {
                        secondRendererSpriteIndex = 0;
                    }

                    electricityRenderer2.sprite = effectSprites[secondRendererSpriteIndex];
                    
                    firstStep = true;
                }
            }

            // timer is a byte, so this matches only 0, and on that step the timer reloads without
            // a decrement.
            if(timer <= 0) {
                //reset timer
                timer = RESET_TIME;
            } else {
                //tick stuff
                timer--;
            }
        }

        #endregion

        private void SetStatus(bool status) {
            electricityRenderer1.enabled = status;
            electricityRenderer2.enabled = status;
            afterImageEffect.enabled = status;
        }

        private void ResetTrail() {
            if (player == null) return;
            electricityRenderer1.transform.position = player.transform.position;
            electricityRenderer2.transform.position = player.AnimationController.transform.position;
        }

        private byte GenerateRandomTrailStart() {
            // Random.Range with int bounds excludes the upper bound, so this gives 0, 1 or 2.
            return (byte)Random.Range(0, NUMBER_OF_EFFECTS);
        }

        #region Player Settup

        public void SetPlayer(PlayableEntity _player) {
            player = _player;
        }

        #endregion
    }
}
