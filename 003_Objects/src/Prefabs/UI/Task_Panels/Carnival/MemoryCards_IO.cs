/*
 * Runs a memory card matching game inside a task panel. Opening the panel turns every card face
 * down and deals suits at random, and UI callers pass a card index to PickCard. PickCard stores
 * the first pick in firstPickedCardIndex. On the second pick it compares suits at once, while the
 * front-face reveal runs later as a coroutine. Matched pairs are flagged and the panel completes
 * once every card is flagged. Mismatched pairs are turned back by a delayed coroutine, and its
 * handle lets a new pick begin while it waits.
 */
using System.Collections;
using System.Collections.Generic;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;
using Managers;

namespace Prefabs.UI.Task_Panels.Carnival {
    public class MemoryCards_IO : TaskPanel {
        // Private
        private const byte CARD_FLIP_TIME = 15; // 15 frames.
        /// <summary>
        /// Each of the three rotation phases in C_FlipCardToBack adds unscaled delta time times
        /// this value to its progress, so a phase lasts about 1/6 s and a full flip back about 0.5
        /// s.
        /// </summary>
        private const byte CARD_ROTATE_SPEED = 6; // Higher = faster.
        /// <summary>
        /// Counted from the second pick. The front reveal waits 15/60 = 0.25 s, so a mismatched
        /// second card shows its face for roughly 0.05 s before turning back.
        /// </summary>
        private const float CARD_WRONG_DELAY = 0.3f; // In seconds.
        
        #region Card Icons
        
        /// <summary>
        /// Ordinal values index cardIcons, so the Inspector array must list icons in this enum
        /// order.
        /// </summary>
        private enum CardSuits {
            Fish,
            Goose,
            IceCream,
            Pizza,
            Shirt,
            Star,
            Sunflower,
            Sword
        }
        
        [System.Serializable]
        private struct Card {
            public Image cardBack;
            public Image cardIcon;
            public CardSuits suit;
            public bool isMatched;
        }

        /// <summary>
        /// Per-suit sprite, plus the size the icon image takes while that suit is face up.
        /// </summary>
        [System.Serializable]
        private struct CardIcons {
            public Sprite sprite;
            public Vector2 sizeDelta;
        }

        [Header("Values")]
        [SerializeField] Sprite cardBack;
        [SerializeField] Sprite cardFront;
        [SerializeField] CardIcons[] cardIcons;
        [Header("References")]
        [SerializeField] Card[] cards;
        [Separator("Sound", true)]
        [SerializeField] AudioClip flipCardSfx;

        #endregion

        /// <summary>
        /// Index of the card waiting for a partner, or -1 when no first pick is pending.
        /// </summary>
        int firstPickedCardIndex;

        Coroutine secondCardFlipCoroutine;
        /// <summary>
        /// Non-null only between a mismatch and the moment its two back flips are launched,
        /// CARD_WRONG_DELAY seconds later.
        /// </summary>
        Coroutine wrongFlipOverCoroutine;
        
        #region MonoBehaviour
        
        /// <summary>
        /// Runs each time the panel opens, so a replay starts from a fresh, reshuffled board.
        /// </summary>
        protected override void OnEnable() {
            if (overrideTutorialPosition) {
            	if (EventDetails.eventType == EventDetails.EventType.January2025_LunarNewYear)
            	    IntroController_LunarNewYear.ShowTutorialPointer(overridenTutorialPositionTransform.position);
                else
                    IntroController.ShowTutorialPointer(overridenTutorialPositionTransform.position); 
            }
            else {
                if (EventDetails.eventType == EventDetails.EventType.January2025_LunarNewYear)
                    IntroController_LunarNewYear.ShowTutorialPointer();
                else
                    IntroController.ShowTutorialPointer();
            }

            // Reset values. Closing the panel stopped any flip coroutine, so the handles go too.
            firstPickedCardIndex = -1;
            secondCardFlipCoroutine = null;
            wrongFlipOverCoroutine = null;
            for (int i = 0; i < cards.Length; i++) {
                // Reset values.
                cards[i].isMatched = false;
                
                // Reset sprites.
                cards[i].cardBack.sprite = cardBack;
                // The back image is shown and upright again, and the icon is turned off.
                cards[i].cardBack.enabled = true;
                // A flip-back coroutine cut off by disabling the panel leaves the card tilted, so
                // its rotation is restored here.
                cards[i].cardBack.transform.rotation = Quaternion.identity;
                cards[i].cardIcon.enabled = false;
            }
            
            // Assign suits.
            AssignCardSuits();
            
            // Show tutorial checkmark if needed.
            ShowTutorialCheckmark();
        }
        
        private void OnDisable() {
        	// Once the task is complete, the pointer is left as it is.
        	if (complete) return;

            if (EventDetails.eventType == EventDetails.EventType.January2025_LunarNewYear)
                IntroController_LunarNewYear.HidePointer();
            else
			    IntroController.HidePointer();
        }
        
        #endregion

        /// <summary>
        /// Deals without replacement. Each draw removes its entry from a 16-item list that holds
        /// two of each suit, so a suit lands on at most two cards, and exactly two when cards holds
        /// 16. For example, if the first draw takes index 3 (Goose), only one Goose is left for the
        /// other cards. With more than 16 cards the list empties and the indexing fails.
        /// </summary>
        private void AssignCardSuits() {
            // Create a list with all suits.
            List<CardSuits> suits = new List<CardSuits>() {
                // Pair 1.
                CardSuits.Fish,
                CardSuits.Fish,
                // Pair 2.
                CardSuits.Goose,
                CardSuits.Goose,
                // Pair 3.
                CardSuits.IceCream,
                CardSuits.IceCream,
                // Pair 4.
                CardSuits.Pizza,
                CardSuits.Pizza,
                // Pair 5.
                CardSuits.Shirt,
                CardSuits.Shirt,
                // Pair 6.
                CardSuits.Star,
                CardSuits.Star,
                // Pair 7.
                CardSuits.Sunflower,
                CardSuits.Sunflower,
                // Pair 8.
                CardSuits.Sword,
                CardSuits.Sword
            };
            
            // Loop through each card.
            for (int i = 0; i < cards.Length; i++) {
                // Randomly get a suit.
                int randomIndex = Random.Range(0, suits.Count);
                
                // Assign suit.
                cards[i].suit = suits[randomIndex];
                
                // Assign icon.
                cards[i].cardIcon.sprite = cardIcons[(int) cards[i].suit].sprite;
                
                // Remove suit from list.
                suits.RemoveAt(randomIndex);
            }
        }

        public void PickCard(int cardIndex) {
            if (IntroController.isShowingTutorial)
                IntroController.HidePointer();
                
            if (PlayerManager.isTester) Debug.Log("Card: " + cards[cardIndex].suit);
            
            // Stop last running coroutine.
            if (secondCardFlipCoroutine != null) {
                StopCoroutine(secondCardFlipCoroutine);
                StartCoroutine(C_FlipCardToFront(firstPickedCardIndex));
                secondCardFlipCoroutine = null;
            }

            // If a wrong flip over coroutine is currently running, let it flip those cards over and start a new pair.
            if (wrongFlipOverCoroutine != null) {
                // The mismatched pair is still face up. This card becomes the new first pick and
                // is not compared against them.
                firstPickedCardIndex = cardIndex;
                StartCoroutine(C_FlipCardToFront(cardIndex));
                return;
            }

            if (firstPickedCardIndex == -1) {
                // First pick.
                firstPickedCardIndex = cardIndex;
                // The reveal happens 0.25 s later, but the index is recorded now, so a quick
                // second pick is compared right away.
                StartCoroutine(C_FlipCardToFront(cardIndex));
            }
            else {
                // Second pick.
                StartCoroutine(C_FlipCardToFront(cardIndex, secondCard: true));
                // The comparison uses the stored suits, not what is on screen, so the result is
                // known before the second face shows.
                CheckIfPairMatch(cardIndex);
            }
        }

        private void CheckIfPairMatch(int secondPickedCardIndex) {
            // Picking the same card twice falls through with no change, so that card stays the
            // pending first pick.
            int firstPickedCardSuitIndex = (int) cards[firstPickedCardIndex].suit;
            int secondPickedCardSuitIndex = (int) cards[secondPickedCardIndex].suit;

            // First check if cards are not the same.
            if (secondPickedCardIndex != firstPickedCardIndex) {
                // Check if cards match.
                if (firstPickedCardSuitIndex == secondPickedCardSuitIndex) {
                    // Cards match.
                    cards[secondPickedCardIndex].isMatched = true;
                    cards[firstPickedCardIndex].isMatched = true;
                    // Clearing the first pick lets the next tap start a new pair.
                    firstPickedCardIndex = -1;
                    CheckForWin();
                }
                else {
                    // Cards don't match, flip both over.
                    wrongFlipOverCoroutine = StartCoroutine(C_FlipTwoCardsToBack(firstPickedCardIndex, secondPickedCardIndex, delay: CARD_WRONG_DELAY));
                    // Reset right away, so picks made during the 0.3 s wait go through the
                    // wrongFlipOverCoroutine branch in PickCard.
                    firstPickedCardIndex = -1;
                }
            }
        }

        /// <summary>
        /// Returns at the first unmatched card. Task_Complete is called only when every card is
        /// flagged, and the complete check keeps it from firing twice.
        /// </summary>
        private void CheckForWin() {
            for (int i = 0; i < cards.Length; i++)
                if (!cards[i].isMatched) return;
            
            if (!complete)
                Task_Complete();
        }

        private void ShowCardBack(int cardIndex) {
            RectTransform rect = cards[cardIndex].cardIcon.rectTransform;
            // The icon image is set back to the back image's size, undoing the per-suit size set
            // by ShowCardFront.
            rect.sizeDelta = cards[cardIndex].cardBack.rectTransform.sizeDelta;
            cards[cardIndex].cardBack.enabled = true;
            cards[cardIndex].cardIcon.enabled = false;
        }

        private void ShowCardFront(int cardIndex) {
            RectTransform rect = cards[cardIndex].cardIcon.rectTransform;
            // The size comes from cardIcons by suit ordinal, so each suit can have its own icon
            // dimensions.
            rect.sizeDelta = cardIcons[(int) cards[cardIndex].suit].sizeDelta;
            cards[cardIndex].cardBack.enabled = false;
            cards[cardIndex].cardIcon.enabled = true;
        }


        /// <summary>
        /// Only waits and then swaps the images; unlike the flip back, there is no rotation. The
        /// wait uses scaled time through WaitForSeconds.
        /// </summary>
        private IEnumerator C_FlipCardToFront(int cardIndex, bool secondCard = false) {
            // 15 frames at 60 fps: 15 / 60 = 0.25 s.
            yield return new WaitForSeconds(CARD_FLIP_TIME / 60f);
            ShowCardFront(cardIndex);
            if (secondCard)
                secondCardFlipCoroutine = null; // Clear the handle.

            yield return null;
        }

        /// <summary>
        /// Waits for the delay, then starts a separate back flip for each card so they rotate in
        /// parallel. The handle is cleared once the flips are launched, not when they finish.
        /// </summary>
        private IEnumerator C_FlipTwoCardsToBack(int cardIndex1, int cardIndex2, float delay = 0f) {
            yield return new WaitForSeconds(delay);
            StartCoroutine(C_FlipCardToBack(cardIndex1));
            StartCoroutine(C_FlipCardToBack(cardIndex2));
            wrongFlipOverCoroutine = null; // Clear the handle.
            yield return null;
        }

        /// <summary>
        /// Turns a card face down in three rotation phases about the z axis. It is driven by
        /// unscaled time, so it still animates when Time.timeScale is zero. Quaternion.Slerp clamps
        /// t to 0..1, so the overshoot on the last step of each loop lands exactly on the end
        /// angle.
        /// </summary>
        private IEnumerator C_FlipCardToBack(int cardIndex, float delay = 0f) {
            if (delay != 0f)
                yield return new WaitForSeconds(delay);

            // Rotate card with texture change at 90 degree rotation.

            Transform target = cards[cardIndex].cardBack.transform;


            float progress;
            Quaternion rotation;

            // Rotate card right 90 degrees.
            progress = 0;
            // The loop ends only after progress passes 1. At 60 fps each step adds 1/60 × 6 = 0.1,
            // so a phase takes roughly 10 to 11 frames.
            while (progress <= 1) {
                progress += Time.unscaledDeltaTime * CARD_ROTATE_SPEED;
                rotation = Quaternion.Slerp(Quaternion.Euler(0, 0, 0), Quaternion.Euler(0, 0, 90), t: progress);
                target.rotation = rotation;
                yield return null;
            }

            // The images are swapped at 90 degrees, the midpoint of the turn, before the card
            // swings to -90.
            ShowCardBack(cardIndex);

            // Rotate card left 180 degrees.
            progress = 0;
            // Swings from 90 to -90 degrees with the back showing.
            while (progress <= 1) {
                progress += Time.unscaledDeltaTime * CARD_ROTATE_SPEED;
                rotation = Quaternion.Slerp(Quaternion.Euler(0, 0, 90), Quaternion.Euler(0, 0, -90), t: progress);
                target.rotation = rotation;
                yield return null;
            }

            // Rotate card normally (0 degrees).
            progress = 0;
            // Returns to 0 degrees, the same identity rotation that OnEnable sets.
            while (progress <= 1) {
                progress += Time.unscaledDeltaTime * CARD_ROTATE_SPEED;
                rotation = Quaternion.Slerp(Quaternion.Euler(0, 0, -90), Quaternion.Euler(0, 0, 0), t: progress);
                target.rotation = rotation;
                yield return null;
            }
        }
    }
}
