/*
 * Runs a higher-or-lower card guess inside a task panel. On each enable it ranks twelve cards,
 * shows one at random face up with the marker on it, and picks a different one to lie face down. A
 * button press compares the two ranks. A right guess starts the Done coroutine, and a wrong one
 * shows a message, then fails and closes the panel.
 */
using System;
using System.Collections;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Prefabs.UI.Task_Panels.Carnival
{
    public class HigherLowerCard_IO : TaskPanel
    {
        /// <summary>
        /// Used only by C_FlipCardToFront, as the upward step per frame and the rotation speed.
        /// </summary>
        private const int CARD_FLIP_TIME = 15;
        private const int CARD_ROTATE_SPEED = 6;
        /// <summary>
        /// Also the number of ranks; Random.Range with ints excludes the upper bound, so draws fall
        /// from 0 to 11.
        /// </summary>
        private const int NUMBER_OF_CARDS_SUITS = 12;

        [Header("Values")]
        [SerializeField] private Sprite cardBack;
        [SerializeField] private Sprite[] cardIcons;
        
        [Header("References")]
        [SerializeField] private Image cardMarker;
        [SerializeField] private Card[] cards;
        
        [Separator("Sound", true)]
        [SerializeField] private AudioClip flipCardSfx;
        
        /// <summary>
        /// Index of the face-up card.
        /// </summary>
        private int currentCardIndex;
        /// <summary>
        /// Index of the face-down card; after OnEnable it always differs from currentCardIndex.
        /// </summary>
        private int hiddenCardIndex;

        private Coroutine flipCardCoroutine;

        protected override void OnEnable()
        {
            base.OnEnable();
            
            AssignCardRanks();

            int firstCardIndex = Random.Range(0, NUMBER_OF_CARDS_SUITS);
            currentCardIndex = firstCardIndex;
            cards[firstCardIndex].cardImage.sprite = cardIcons[(int)cards[firstCardIndex].rank];
            cards[firstCardIndex].cardImage.transform.localPosition = new Vector2(0, 35f);
            // The first child is active only while a card is face down: ShowCardBack turns it on
            // and ShowCardFront turns it off.
            cards[firstCardIndex].cardImage.rectTransform.GetChild(0).gameObject.SetActive(false);

            SetCardMarkerPosition(firstCardIndex);

            int secondCardIndex;
            // Redraws until the two indices differ; once they do, the marker is left enabled.
            do
            {
                secondCardIndex = Random.Range(0, NUMBER_OF_CARDS_SUITS);
                cardMarker.enabled = secondCardIndex != firstCardIndex;
            } while (secondCardIndex == firstCardIndex);
            hiddenCardIndex = secondCardIndex;

            ShowCardBack(secondCardIndex);
            cards[secondCardIndex].cardImage.transform.localPosition = new Vector2(0, 35f);
        }

        private void AssignCardRanks()
        {
            // Card value:  2  3  4  5  6  7  8  9  10  Jack   Queen   King
            // Card index:  0  1  2  3  4  5  6  7  8   9      10      11

            for (int i = 0; i <= (int)CardRanks.King; i++)
            {
                // Since i runs from 0 to 11, i % 12 is i, so each card's rank equals its index
                // (card 9 is Jack); the array must hold at least twelve cards.
                cards[i].rank = (CardRanks)(i % NUMBER_OF_CARDS_SUITS);
            }
        }

        public void HigherButtonHit()
        {
            // The face-down card is compared with the face-up one.
            int cardHit = hiddenCardIndex;

            // Ranks are distinct, so the equal case never arises: with face-up card 3 (Five) and
            // hidden card 7 (Nine), Higher is right and Lower is wrong.
            if (cards[cardHit].rank >= cards[currentCardIndex].rank)
            {
                CorrectGuess();
            }
            else
            {
                WrongGuess();
            }
        }

        public void LowerButtonHit()
        {
            int cardHit = hiddenCardIndex;

            if (cards[cardHit].rank <= cards[currentCardIndex].rank)
            {
                CorrectGuess();
            }
            else
            {
                WrongGuess();
            }
        }

        /// <summary>
        /// Points the marker at the face-up card again and redraws that card's front.
        /// </summary>
        private void CorrectGuess()
        {
            cardMarker.enabled = true;
            SetCardMarkerPosition(currentCardIndex);

            ShowCardFront(currentCardIndex);
            // Guessed right, the task is done a moment later.
            StartCoroutine(Done(1f));
        }

        /// <summary>
        /// The message goes to the nearest TaskPanelUI above this object; without one, the panel
        /// still fails and closes.
        /// </summary>
        private void WrongGuess()
        {
            TaskPanelUI taskPanel = GetComponentInParent<TaskPanelUI>();

            if (taskPanel)
            {
                taskPanel.LocalizedMessagePrimary = "";
                taskPanel.LocalizedMessageSecondary = "Sorry, you're wrong!";

                taskPanel.ShowMessage();
            }

            FailAndClose();
        }

        /// <summary>
        /// Places the marker 13 units above the card's local position and copies the card's tilt.
        /// </summary>
        private void SetCardMarkerPosition(int cardIndex)
        {
            cardMarker.transform.localPosition = new Vector2(
                cards[cardIndex].cardImage.transform.localPosition.x,
                cards[cardIndex].cardImage.transform.localPosition.y + 13);

            cardMarker.rectTransform.localEulerAngles = cards[cardIndex].cardImage.rectTransform.localEulerAngles;
        }

        private void ShowCardBack(int cardIndex)
        {
            cards[cardIndex].cardImage.sprite = cardBack;

            cards[cardIndex].cardImage.rectTransform.GetChild(0).gameObject.SetActive(true);
        }

        private void ShowCardFront(int cardIndex)
        {
            cards[cardIndex].cardImage.sprite = cardIcons[(int)cards[cardIndex].rank];
            cards[cardIndex].cardImage.transform.localPosition = new Vector2(0, 35f);

            cards[cardIndex].cardImage.rectTransform.GetChild(0).gameObject.SetActive(false);
        }

        /// <summary>
        /// Each frame raises the card by 15 plus elapsed seconds / 30, spins it and eases its
        /// rotation toward upright. Once the card passes y 10 its front is shown, and the loop ends
        /// at y 35 with the rotation set exactly upright.
        /// </summary>
        private IEnumerator C_FlipCardToFront(int cardIndex)
        {
            float delay = 0;
            while (cards[cardIndex].cardImage.rectTransform.localPosition.y < 35f)
            {
                cards[cardIndex].cardImage.transform.Translate(Vector3.up * (CARD_FLIP_TIME + delay / 30));

                cards[cardIndex].cardImage.rectTransform.Rotate(Vector3.forward * (Time.deltaTime * CARD_ROTATE_SPEED * 36), Space.Self);
                cards[cardIndex].cardImage.rectTransform.rotation = Quaternion.Lerp(cards[cardIndex].cardImage.rectTransform.rotation, Quaternion.identity, Time.deltaTime * CARD_ROTATE_SPEED);

                if (cards[cardIndex].cardImage.rectTransform.localPosition.y >= 10f)
                {
                    ShowCardFront(cardIndex);
                }

                delay += Time.deltaTime;

                yield return null;
            }

            cards[cardIndex].cardImage.rectTransform.rotation = Quaternion.identity;
        }

        /// <summary>
        /// Serializable so each card's image and rank can be set in the Inspector; AssignCardRanks
        /// overwrites the rank on every enable.
        /// </summary>
        [Serializable]
        private struct Card
        {
            public Image cardImage;
            public CardRanks rank;
        }

        /// <summary>
        /// ShowCardFront indexes cardIcons by these values, so the sprites must follow this order.
        /// </summary>
        private enum CardRanks
        {
            Two = 0,
            Three = 1,
            Four = 2,
            Five = 3,
            Six = 4,
            Seven = 5,
            Eight = 6,
            Nine = 7,
            Ten = 8,
            Jack = 9,
            Queen = 10,
            King = 11
        }
    }
}
