/*
 * Runs a slot-machine style reveal of player cards that closes itself after a countdown. Awake
 * sets the cutoff on the exponential spin function, gives its result to the wheel as its speed and
 * subscribes to the wheel's reset event. OnEnable restores the side-by-side layout, derives the
 * countdown from the same spin function and plays the pull sound. SetPlayerInfo must fill
 * playerInfo before any wheel reset, because the reset handler and both card generators index into
 * it. FixedUpdate lowers the countdown once per physics step and closes all UI transitions when it
 * reaches zero.
 */
using System;
using System.Collections.Generic;
using Objects;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Handlers.GameHandlers.TransitionHandlers {
    public partial class RabbitTicketSabotageTransition : MonoBehaviour {
        /// <summary>
        /// Serialized group holding one card's root transform and its four cosmetic image layers,
        /// which SetPlayerCardBasedOnPlayerInfo fills together.
        /// </summary>
        [Serializable]
        struct PlayerCard {
            public RectTransform transform;
            public Image body;
            public Image eyes;
            public Image hat;
            public Image clothes;
        }

        /// <summary>
        /// Passed to the spin function as its loop offset in GenerateInitialSpeedToLoopOver.
        /// </summary>
        private const float LOOP_OFFSET = 46.0f;
        /// <summary>
        /// Used both as the point count for the spin function and as the factor applied to its
        /// result when OnEnable sizes spinTimer.
        /// </summary>
        private const byte NUMBER_OF_LOOPS = 20;

        /// <summary>
        /// Assigned to the spin function's cutoff in Awake, before its first LoadFunction call.
        /// </summary>
        private const float SPIN_FUNCTION_CUTOFF = -0.025f;
        private const float SWITCH_NAME_CUTOFF = -1.0f;

        private const float PULL_SOUND_VOLUME = 0.9f;
        private const float CLICK_SOUND_VOLUME = 0.9f;

        [SerializeField] private VerticalWheelSpin wheelSpin;
        [SerializeField] private ExponentialSpinFunction spinFunction;

        [SerializeField] private PlayerCard[] playerCards;
        [SerializeField] private TextMeshProUGUI playerNameTitle;
        
        [Separator("Sound", true)]
        [SerializeField] private AudioSource audioSource;
        [SerializeField] private AudioClip slotPull;
        [SerializeField] private AudioClip slotClick;

        /// <summary>
        /// Filled by SetPlayerInfo and read by the reset handler and the card generators.
        /// </summary>
        private List<PlayableEntityInfo> playerInfo;
        /// <summary>
        /// playerIndex cycles over card slots, while cardIndex only grows and is wrapped when a
        /// player is picked, so the two advance together but wrap at different sizes.
        /// </summary>
        private int playerIndex;
        private int cardIndex;
        private int spinTimer;
        private bool spinnerActive;


        private void Awake() {
            // The cutoff must be set before LoadFunction so that the wheel speed computed below
            // reflects it.
            spinFunction.m_cutOff = SPIN_FUNCTION_CUTOFF;

            wheelSpin.WheelSpeed = spinFunction.LoadFunction();
            // Paired with the unsubscribe in OnDestroy so the wheel keeps no handler for a
            // destroyed component.
            wheelSpin.OnWheelObjectReset += WheelSpin_OnWheelObjectReset;
        }

        private void OnDestroy() {
            wheelSpin.OnWheelObjectReset -= WheelSpin_OnWheelObjectReset;
        }

        private void OnEnable() {
            var audio = Audio.GetPlayer();
            
            // Restores the side-by-side layout each time the panel opens, because
            // GeneratePlayerCardsStatic may have left the cards stacked vertically with a smaller
            // title.
            playerNameTitle.rectTransform.localScale = new Vector2(1.5f, 1.5f);
            playerCards[0].transform.localPosition = new Vector2(-3f, 0);
            playerCards[1].transform.localPosition = new Vector2(3f, 0);

            // Example: GenerateInitialSpeedToLoopOver(20) reconfigures the spin function, and a
            // result of 0.6 gives (int)(20 * 0.6) = 12 fixed steps. Any result below 0.05
            // truncates to 0, and the panel then closes on the first FixedUpdate.
            spinTimer = (int)(NUMBER_OF_LOOPS * GenerateInitialSpeedToLoopOver(NUMBER_OF_LOOPS));
            spinnerActive = true;

            // Unity's object truth test skips the sound when either the source or the clip is
            // unassigned or destroyed.
            if (audioSource && slotPull) {
                audioSource.PlayOneShot(slotPull, audio.GetMixedVolume(SoundCategory.SFX, PULL_SOUND_VOLUME));
            }
        }

        private void FixedUpdate() {
            if (ShouldClosePanel()) {
                ClosePanel();
            }
        }

        public void SetPlayerInfo(String[] playerIds) {
            playerInfo = InfoManager.Get().GetPlayableEntityInfos(playerIds);

            // Fills only as many cards as there are both cards and players.
            var count = Math.Min(playerInfo.Count, playerCards.Length);

            for (var i = 0; i < count; ++i) {
                SetPlayerCardBasedOnPlayerInfo(i, playerInfo[i]);
            }
        }

        private void SetPlayerCardBasedOnPlayerInfo(int cardIndex, PlayableEntityInfo playerInfo) {
            var playerCard = playerCards[cardIndex];

            SetCosmeticSprite(playerInfo.cosmeticBody, playerCard.body);
            SetCosmeticSprite(playerInfo.cosmeticEyes, playerCard.eyes);
            SetCosmeticSprite(playerInfo.cosmeticHat, playerCard.hat);
            SetCosmeticSprite(playerInfo.cosmeticClothes, playerCard.clothes);

            // Called for every card, but SetPlayerNameTitle acts only on odd card indexes.
            SetPlayerNameTitle(cardIndex);
        }

        private void SetCosmeticSprite(string cosmeticId, Image image) {
            var cosmeticInfo = InfoManager.Get().GetCosmeticInfo(cosmeticId);

            // An unknown cosmetic id keeps the previous sprite and dims the layer to black at a
            // quarter alpha. A known id resets the tint to white so the sprite shows its own
            // colours.
            if (cosmeticInfo != null) {
                image.color = Color.white;
                image.sprite = cosmeticInfo.sprite;
            } else {
                image.color = new Color(0.0f, 0.0f, 0.0f, 0.25f);
            }
        }

        /// <summary>
        /// Mutates the shared spinFunction, so later LoadFunction calls also use these parameters.
        /// Example for 20 points: initial position 50 + 20 * 5 = 150 and 20 * 3 = 60 desired loops,
        /// with the loop length taken from the wheel's visible object count.
        /// </summary>
        public float GenerateInitialSpeedToLoopOver(byte numberOfPoints) {
            var initVolume = 50.0f + (numberOfPoints * 5.0f);
            var desiredSpins = numberOfPoints * 3;

            spinFunction.Set(
                initialPosition: initVolume,
                loopLength: wheelSpin.GetMaxObjectsSeenAtOnce(),
                loopOffset: LOOP_OFFSET,
                desiredPtLoops: desiredSpins,
                startLoopAt: 0);

            return spinFunction.LoadFunction();
        }

        private void SetPlayerNameTitle(int index) {
            // Example: card 1 with at least two players sets the title to player 1's name. Card 0,
            // or an index past the end of the player list, leaves the title unchanged.
            if (index % 2 == 1 && index < playerInfo.Count) {
                playerNameTitle.SetText(playerInfo[index].displayName);
            }
        }

        /// <summary>
        /// Needs at least as many playerInfo entries as there are cards, because it indexes
        /// playerInfo with a card index.
        /// </summary>
        private List<RectTransform> GeneratePlayerCardsDynamic() {
            var objects = new List<RectTransform>();
            var objectsAmout = wheelSpin.GetMaxObjectsSeenAtOnce();

            var setIndex = 0;
            var index = CryptoRandom.Int();

            for (var i = 0; i < objectsAmout; ++i) {
                setIndex = (int)index % playerCards.Length;

                SetPlayerCardBasedOnPlayerInfo(setIndex, playerInfo[setIndex]);
                objects.Add(playerCards[setIndex].transform);

                index += (uint)setIndex;
            }

            return objects;
        }

        private void WheelSpin_OnWheelObjectReset(RectTransform objectTransform) {
            // Example with 2 cards and 3 players: the wrap size is min(3, 2) = 2, so the first
            // reset puts player 1 on card 1, the next puts player 0 on card 0, and the third
            // player is never chosen here. An empty playerInfo makes the modulo divide by zero and
            // throw.
            playerIndex = (playerIndex + 1) % playerCards.Length;
            ++cardIndex;

            SetPlayerCardBasedOnPlayerInfo(playerIndex, playerInfo[cardIndex % Math.Min(playerInfo.Count, playerCards.Length)]);
        }

        private bool ShouldClosePanel() {
            // Called once per FixedUpdate, so the panel stays open for the initial spinTimer value
            // counted in fixed steps.
            --spinTimer;

            return spinTimer <= 0;
        }

        private void ClosePanel() {
            UITransition.CloseAll();
        }

        private List<RectTransform> GeneratePlayerCardsStatic() {
            var objects = new List<RectTransform>();
            
            // Rounds the visible slot count down to a whole number of card sets; for example, 7
            // visible slots with 2 cards gives 6 entries. Requires playerInfo.Count to be at least
            // playerCards.Length.
            var objectsAmount = wheelSpin.GetMaxObjectsSeenAtOnce() - (wheelSpin.GetMaxObjectsSeenAtOnce() % playerCards.Length);

            for (var i = 0; i < objectsAmount; ++i) {
                SetPlayerCardBasedOnPlayerInfo(i % playerCards.Length, playerInfo[i % playerCards.Length]);
                objects.Add(playerCards[i % playerCards.Length].transform);
            }

            // Toggles each adjacent card pair between two layouts. If card i is at (0, -60), the
            // pair goes back side by side at x ±3 with a 1.5 title scale; otherwise the pair is
            // stacked at y ∓60 with the title at 0.75. Unity's Vector3 equality is approximate, so
            // positions very close to (0, -60) also match.
            for (var i = 0; i + 1 < playerCards.Length; ++i) {
                if (playerCards[i].transform.localPosition == new Vector3(0, -60, 0)) {
                    playerNameTitle.rectTransform.localScale = new Vector2(1.5f, 1.5f);
                    playerCards[i].transform.localPosition = new Vector2(-3f, 0);
                    playerCards[i + 1].transform.localPosition = new Vector2(3f, 0);
                }
                else {
                    playerNameTitle.rectTransform.localScale = new Vector2(0.75f, 0.75f);
                    playerCards[i].transform.localPosition = new Vector2(0, -60);
                    playerCards[i + 1].transform.localPosition = new Vector2(0, 60);
                }
            }

            if (audioSource && slotClick) {
                audioSource.PlayOneShot(slotClick, Audio.GetPlayer().GetMixedVolume(SoundCategory.SFX, CLICK_SOUND_VOLUME));
            }
            return objects;
        }
    }
} 
