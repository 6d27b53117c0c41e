/*
 * Drives one clickable falling clown in a UI mini-game: each physics step moves its image down,
 * and its state decides whether it keeps falling, plays a death animation, or ends. Clicking a
 * floating clown kills it, but it keeps falling. Reaching ground level either raises a loss (if
 * still alive) or starts the timed death-sprite cycle (if dead). Both paths end in the Landed
 * state and a Despawn notification carrying this clown's index. Re-enabling the object resets
 * position, sprite and state, so an instance can be reused.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels.Arcade.CarnyCommand
{
    public partial class CCClown : MonoBehaviour
    {
        //--------------------------------------

        [Header("References")]
        [SerializeField] private CarnyCommand_IO master;
        [SerializeField] private Image body;
        [SerializeField] private Sprite[] fallingAnimation;
        [SerializeField] private Sprite[] deadAnimation;
        [SerializeField] private Sprite[] landingAnimation;
        [SerializeField] private Image balloonIndicatorArrow;

        [Header("Settings")]
        [SerializeField] private byte index;
        [SerializeField] private ClownType clownType;
        [SerializeField] private byte numberOfGreenBalloons;
        [SerializeField] private byte numberOfPinkBalloons;
        [SerializeField] private float fallSpeed;

        /// <summary>
        /// Listeners receive the event kind plus this clown's index so one handler can serve
        /// several clowns.
        /// </summary>
        public delegate void ClownEvent(ClownEvents clownEvent, byte index);

        private ClownEvent onClownEvent;

        /// <summary>
        /// Custom accessors forward subscriptions to the private delegate, which only this class
        /// invokes.
        /// </summary>
        public event ClownEvent OnClownEvent
        {
            add { onClownEvent += value; }
            remove { onClownEvent -= value; }
        }

        //--------------------------------------

        private byte currentSpriteIndex;
        private ClownState clownState;
        /// <summary>
        /// Strength of the hit jitter; it shrinks each step until the clown counts as dead.
        /// </summary>
        private float currentHitAnimationState;
        private CartPositions cartPosition;
        private bool stillHasBalloons;

        //--------------------------------------

        public bool GetStillHasBalloons()
        {
            return stillHasBalloons;
        }

        public void SetStillHasBalloons(bool stillHasBalloons_)
        {
            stillHasBalloons = stillHasBalloons_;
        }

        public byte GetNumberOfGreenBalloons()
        {
            return numberOfGreenBalloons;
        }

        public byte GetNumberOfPinkBalloons()
        {
            return numberOfPinkBalloons;
        }

        public void SetCartPosition(CartPositions cartPosition)
        {
            this.cartPosition = cartPosition;
        }

        public CartPositions GetCartPosition()
        {
            return cartPosition;
        }

        public ClownType GetClownType()
        {
            return clownType;
        }

        public Image GetIndicatorArrow()
        {
            return balloonIndicatorArrow;
        }

        //--------------------------------------

        private void Awake()
        {
            // Registers the click once per object; OnEnable, not Awake, handles per-use reset.
            this.AddButtonClick(body, ClickOnClown);
        }

        private void OnEnable()
        {
            OnReset();
        }

        private void FixedUpdate()
        {
            // A dead clown keeps falling until the sprite cycle starts; IsInvoking then freezes it
            // in place, and Landed stops updates entirely.
            if (clownState == ClownState.Floating || clownState == ClownState.Hit
                || (clownState == ClownState.Dead && !IsInvoking("OnUpdateSpriteCycle"))) UpdateFalling();
        }

        private void OnReset()
        {
            // Stops a death cycle still running from a previous use before the clown is reused.
            CancelInvoke("OnUpdateSpriteCycle");
            body.rectTransform.localPosition = Vector3.zero;
            currentSpriteIndex = 0;
            currentHitAnimationState = 0F;
            body.sprite = fallingAnimation[currentSpriteIndex];
            clownState = ClownState.Floating;
        }

        private void UpdateFalling()
        {
            // Speed is in local units per fixed step, not per second.
            body.rectTransform.localPosition -= Vector3.up * fallSpeed;

            if (clownState == ClownState.Hit)
            {
                // Building a new Vector3 from x and y also sets z to 0. The jitter is at most
                // ±state/4 on each axis.
                body.rectTransform.localPosition = new Vector3(body.rectTransform.localPosition.x + (Random.Range(-1F, 1F) * (currentHitAnimationState / 4F)),
                    body.rectTransform.localPosition.y + (Random.Range(-1F, 1F) * (currentHitAnimationState / 4F)));
                currentHitAnimationState -= 0.02F;

                // Starting from 1.0, the state drops 0.02 per step and falls to 0.05 or below
                // after about 48 steps.
                if (currentHitAnimationState <= 0.05F) clownState = ClownState.Dead;
            }

            // Ground check runs first so that OnLose's Landed state triggers Despawn in the same
            // step.
            CheckIfClownReachedGround();
            CheckToDespawnClown();
        }

        private void CheckToDespawnClown()
        {
            if (clownState == ClownState.Landed)
            {
                onClownEvent?.Invoke(ClownEvents.Despawn, index);
            }
        }

        private void CheckIfClownReachedGround()
        {
            // Ground level is 25.2 units above the carnival transform's local y.
            if (body.rectTransform.localPosition.y <= master.GetCarnival().localPosition.y + 25.2F)
            {
                if (clownState == ClownState.Dead)
                {
                    // Runs the first frame immediately, then every 0.2 seconds.
                    InvokeRepeating("OnUpdateSpriteCycle", 0F, 0.2F);
                }
                else
                {
                    OnLose();
                }
            }
        }

        private void OnUpdateSpriteCycle()
        {
            currentSpriteIndex++;
            // The modulo keeps the index in range even if the array has fewer than four frames.
            body.sprite = deadAnimation[currentSpriteIndex % deadAnimation.Length];
            currentHitAnimationState = 0F;

            // The index starts at 0, so the fourth tick (index 4) ends the cycle; with four frames
            // it shows 1, 2, 3, 0.
            if(currentSpriteIndex > 3)
            {
                clownState = ClownState.Landed;
                CancelInvoke("OnUpdateSpriteCycle");
                CheckToDespawnClown();
            }
        }

        /// <summary>
        /// Raises Lose, then the caller's despawn check raises Despawn.
        /// </summary>
        public void OnLose()
        {
            clownState = ClownState.Landed;
            onClownEvent?.Invoke(ClownEvents.Lose, index);
        }

        /// <summary>
        /// Only sets state and notifies; the clown keeps falling until it reaches the ground.
        /// </summary>
        public void OnKill()
        {
            clownState = ClownState.Dead;
            onClownEvent?.Invoke(ClownEvents.Kill, index);
        }

        /// <summary>
        /// Clicks on hit, dead or landed clowns are ignored, so Kill fires at most once per use.
        /// </summary>
        public void ClickOnClown()
        {
            if (clownState == ClownState.Floating)
            {
                OnKill();
            }
        }

        public enum ClownEvents
        {
            Lose,
            Kill,
            Despawn,
            ClownStartedMoving,
            ClownPopped
        }

        public enum ClownType
        {
            Big,
            Medium,
            Small,
        }

        private enum ClownState
        {
            Floating,
            Hit,
            Dead,
            Landed
        }
    }
}
