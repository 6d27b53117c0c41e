/*
 * Runs a card-swipe task. The card follows the mouse or the gamepad cursor, clamped by
 * ClampedDrag, and CheckCard draws a random number into labs[3]. A scan wins when one of goose's
 * RandomScanner raycastTargets has a CheckScannerNum.targetNo equal to that number. Each failure
 * counts up, and at three failures Update locks checking out for 3.5 seconds while the LED
 * flashes. From the fifth failed scan on, every second attempt draws 6 to 8 and sets flashTime to
 * 1. Win plays a clip, completes the task, hides the card and triggers the Scanned animation.
 */
using System;
using System.Collections;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Prefabs.UI.Task_Panels
{
    public class ScanIDCard_IO : TaskPanel, GamepadCursor.IGamepadCursor
    {
        [SerializeField]
        private Canvas canvas;
        [SerializeField]
        private float padding;
        [SerializeField]
        private RectTransform mainFrame;
        private float posX;
        private float posY;
        private bool draggingCard;
        private RectTransform dragItemRct;
        [SerializeField]
        private GameObject card;
        [SerializeField]
        private GameObject goose;
        [SerializeField]
        private GameObject cardAnchor;
        [SerializeField]
        private GameObject led;
        [SerializeField]
        private AudioClip[] sfx;
        /// <summary>The scanner's number labels; the fourth shows the number of the card scanned.</summary>
        [SerializeField]
        private Text[] labs;
        [SerializeField]
        private ResultUI resultUI;
        [SerializeField]
        private GamepadCursor gamepadCursor;
        private Image ledImage;
        [SerializeField]
        private Sprite[] ledSprites;
        /// <summary>
        /// Position the card returns to after a release or a failed scan, computed on enable from
        /// cardAnchor.
        /// </summary>
        private Vector2 homePos;
        /// <summary>
        /// Size of cardAnchor; Update shrinks the card toward this width.
        /// </summary>
        private Vector2 originalScale;
        /// <summary>
        /// Period, in seconds, of the LED flash during lockout; ChangeLEDBrightness also reads it
        /// to pick the tint.
        /// </summary>
        private float flashTime;
        private float timeKeeper;
        /// <summary>
        /// False during a lockout; CheckCard then only plays the refusal clip.
        /// </summary>
        private bool canBeChecked;
        private int targetNum;
        /// <summary>
        /// Reset to zero on enable and when a lockout ends.
        /// </summary>
        private int failedScans;
        /// <summary>
        /// Starts at 1 and rises with each failed scan; CheckCard uses it to decide which number
        /// range to draw.
        /// </summary>
        private int countOfScans;

        protected override void Awake()
        {
            base.Awake();
            this.canBeChecked = true;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // On mobile, the gamepad cursor is switched off while the panel is open, and OnDisable
            // switches it back on.
            if (Application.isMobilePlatform)
            {
                gamepadCursor.startWithGamepad = false;
                gamepadCursor.gameObject.SetActive(false);
            }
            LeanTween.scale(this.xformUI, Vector3.one, 0.25f).setEase(LeanTweenType.easeOutBack);
            this.originalScale = cardAnchor.GetComponent<RectTransform>().sizeDelta;
            this.canvas = this.GetComponent<Canvas>();
            this.failedScans = 0;
            this.countOfScans = 1;
            this.ledImage = this.led.GetComponent<Image>();
            this.canBeChecked = true;
            this.timeKeeper = 0.0f;
            this.mainFrame = this.GetComponent<RectTransform>();
            this.posY = this.mainFrame.sizeDelta.y * 0.5f;
            this.posX = this.mainFrame.sizeDelta.x * 0.5f;
            this.homePos = new Vector2(this.cardAnchor.transform.position.x - this.posX, this.cardAnchor.transform.position.y - this.posY);
        }

        private void OnDisable()
        {
            if (!Application.isMobilePlatform)
                return;
            gamepadCursor.startWithGamepad = true;
            gamepadCursor.gameObject.SetActive(true);
        }

        private void Update()
        {
            // Once goose's layer-0 state is "Win", Update does nothing further.
            if (goose.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Win"))
                return;
            // The mouse is used when gamepad support is off or onlyUseMouse is set; otherwise the
            // gamepad cursor's local position is used.
            if (this.draggingCard)
                this.dragItemRct.localPosition = !gamepadCursor.GamepadSupportEnabled() || GamepadCursor.onlyUseMouse ? this.ClampedDrag(this.mousePosition) : this.ClampedDrag(this.gamepadCursor.GetXform().localPosition);
            // Runs on every frame while failedScans is three or more, so a coroutine starts each
            // frame until the first one ends and resets failedScans to zero.
            if (this.failedScans >= 3)
                this.StartCoroutine(this.CanCheckLockout(3.5f));
            if (canBeChecked == false)
            {
                timeKeeper += Time.deltaTime;
                // timeKeeper adds up frame time; when it reaches flashTime, sprite 1 shows for
                // that frame and the timer restarts, and on other frames sprite 0 shows. Example:
                // flashTime 0.5 flashes sprite 1 for one frame every half second.
                if (timeKeeper >= flashTime)
                {
                    timeKeeper = 0f;
                    ledImage.sprite = ledSprites[1];
                    ChangeLEDBrightness();
                }
                else
                {
                    ledImage.sprite = ledSprites[0];
                    ChangeLEDBrightness();
                }
            }
            else
                ledImage.sprite = ledSprites[1];
            // Card shrinks by 7.5 per frame in each axis while wider than the anchor's size; once at
            // or below that width it is left alone.
            if (card.GetComponent<RectTransform>().sizeDelta.x <= originalScale.x) return;
            card.GetComponent<RectTransform>().sizeDelta = card.GetComponent<RectTransform>().sizeDelta - new Vector2(7.5f, 7.5f);
        }

        /// <summary>
        /// The tint is white for flashTime 1 and grey at 0.7 for flashTime 0.5; any other value,
        /// such as the 0.1 set by Win, leaves the colour unchanged.
        /// </summary>
        private void ChangeLEDBrightness()
        {
            if (this.flashTime == 1.0)
            {
                this.ledImage.color = Color.white;
            }
            else
            {
                if (this.flashTime != 0.5)
                    return;
                this.ledImage.color = new Color(0.7f, 0.7f, 0.7f, 1f);
            }
        }

        private Vector2 ClampedDrag(Vector3 pos)
        {
            // The mouse branch tests the live Input.mousePosition against the frame size plus the
            // absolute screen position of the panel, not scaled by the canvas, and returns pos
            // relative to that screen position.
            if (GamepadCursor.onlyUseMouse)
            {
                var position = this.canvas.worldCamera.WorldToScreenPoint(this.xformUI.position);
                pos.z = position.z;
                var mousePosition = Input.mousePosition;
                var pastRight = mousePosition.x > this.mainFrame.sizeDelta.x + (double)Mathf.Abs(position.x);
                var pastLeft = mousePosition.x < -this.mainFrame.sizeDelta.x - (double) Mathf.Abs(position.x);
                var pastTop = mousePosition.y > this.mainFrame.sizeDelta.y + (double) Mathf.Abs(position.y);
                var pastBottom = mousePosition.y < -this.mainFrame.sizeDelta.y - (double) Mathf.Abs(position.y);
                if (pastRight && (pastTop || pastBottom))
                    return new Vector2(this.mainFrame.sizeDelta.x - padding, pos.y - position.y);
                if (pastLeft && (pastTop || pastBottom))
                    return new Vector2(-mainFrame.sizeDelta.x + padding, pos.y - position.y);
                if (pastTop && (pastRight || pastLeft))
                    return new Vector2(pos.x - position.x, this.mainFrame.sizeDelta.y - padding);
                return !pastBottom || !(pastRight || pastLeft) ? (Vector2)(pos - position) : new Vector2(pos.x - position.x, -mainFrame.sizeDelta.y + padding);
            }
            // The gamepad branch converts the cursor into the panel's local space and pins only
            // corner regions beyond ±sizeDelta, inset by padding.
            var cursorPosition = this.xformUI.InverseTransformPoint(this.gamepadCursor.GetXform().position);
            var cursorPastRight = cursorPosition.x > this.mainFrame.sizeDelta.x;
            var cursorPastLeft = cursorPosition.x < -this.mainFrame.sizeDelta.x;
            var cursorPastTop = cursorPosition.y > this.mainFrame.sizeDelta.y;
            var cursorPastBottom = cursorPosition.y < -this.mainFrame.sizeDelta.y;
            if (cursorPastRight && (cursorPastTop || cursorPastBottom))
                return new Vector2(this.mainFrame.sizeDelta.x - padding, cursorPosition.y);
            if (cursorPastLeft && (cursorPastTop || cursorPastBottom))
                return new Vector2(-mainFrame.sizeDelta.x + padding, cursorPosition.y);
            if (cursorPastTop && (cursorPastRight || cursorPastLeft))
                return new Vector2(cursorPosition.x, this.mainFrame.sizeDelta.y - padding);
            return !cursorPastBottom || !(cursorPastRight || cursorPastLeft) ? new Vector2(cursorPosition.x, cursorPosition.y) : new Vector2(cursorPosition.x, -mainFrame.sizeDelta.y + padding);
        }

        public void PickUpCard(GameObject item)
        {
            this.dragItemRct = item.GetComponent<RectTransform>();
            this.draggingCard = true;
        }

        public void ReleaseCard(GameObject item)
        {
            // Needs PickUpCard to have run first, so that dragItemRct is set.
            this.dragItemRct.localPosition = this.homePos;
            this.draggingCard = false;
        }

        public void CheckCard(GameObject item)
        {
            if (canBeChecked)
            {
                // countOfScans is 1 plus the number of failures, so this branch first fires on 6,
                // after five failures, and then on every even count. Random.Range(6, 9) gives 6, 7
                // or 8.
                if (this.countOfScans % 2 == 0 && this.countOfScans >= 5)
                {
                    this.flashTime = 1f;
                    this.labs[3].text = Random.Range(6, 9).ToString();
                }
                else
                {
                    // The integer range is −1 to 2; −1 and default share one label.
                    switch (Random.Range(-1, 3))
                    {
                        case -1:
                        default:
                            this.labs[3].text = "-1";
                            break;
                        case 0:
                            this.labs[3].text = "0";
                            break;
                        case 1:
                            this.labs[3].text = "1";
                            break;
                        case 2:
                            this.labs[3].text = "2";
                            break;
                    }
                }
                // labs[3] is parsed back to an int and compared with each raycast target's first
                // child; the first match wins.
                foreach (GameObject raycastTarget in goose.GetComponent<RandomScanner>().raycastTargets)
                {
                    if (raycastTarget.transform.GetChild(0).GetComponent<CheckScannerNum>().targetNo == Int32.Parse(labs[3].text))
                    {
                        Win(item);
                        resultUI.activeResult = true;
                        // After a win, every label shows −1.
                        this.targetNum = -1;
                        for (var index = labs.Length - 1; index >= 0; --index)
                            this.labs[index].text = this.targetNum.ToString();
                        return;
                    }
                }
                AudioManager.PlaySFX(this.sfx[0], 1f, 1f);
                this.countOfScans++;
                this.failedScans++;
                // A failure sends the card home, and the failure count feeds the lockout check in
                // Update.
                this.dragItemRct.localPosition = this.homePos;
            }
            else
                AudioManager.PlaySFX(this.sfx[1], 0.5f, 1f);
        }

        private void Win(GameObject item)
        {
            AudioManager.PlaySFX(this.sfx[2], 1f, 1f);
            CompleteTask();
            item.SetActive(false);
            led.GetComponent<Image>().material = null;
            goose.GetComponent<Animator>().SetTrigger("Scanned");
            // 0.1 is neither of the values ChangeLEDBrightness tests, so the LED keeps its current
            // tint.
            this.flashTime = 0.1f;
            ledImage.sprite = ledSprites[1];
            ChangeLEDBrightness();
        }

        /// <summary>
        /// Blocks checking for time seconds with the LED flashing every 0.5 s, then clears the
        /// failure count.
        /// </summary>
        private IEnumerator CanCheckLockout(float time)
        {
            this.canBeChecked = false;
            this.flashTime = 0.5f;
            yield return new WaitForSeconds(time);
            this.failedScans = 0;
            this.canBeChecked = true;
        }

        /// <summary>
        /// Completes the task directly, without any scan.
        /// </summary>
        public void ResetIO() => CompleteTask();

        /// <summary>
        /// Shows the cursor; if a card is mid-drag, also calls RandomScanner's Unmask and
        /// BrighterApply, which the disconnect handler reverses.
        /// </summary>
        public void OnGamepadConnected()
        {
            gamepadCursor.gameObject.SetActive(true);
            if (this.draggingCard)
            {
                RandomScanner.Unmask();
                RandomScanner.BrighterApply();
            }
        }

        /// <summary>
        /// closingPanel is not read; the cursor is hidden, and during a drag the mask is put back
        /// and the brightening removed.
        /// </summary>
        public void OnGamepadDisconnected(bool closingPanel)
        {
            gamepadCursor.gameObject.SetActive(false);
            if (this.draggingCard)
            {
                RandomScanner.Mask();
                RandomScanner.BrighterRemove();
            }
        }
    }
}
