/*
 * Runs a mopping task where the player drags a mop over a spill until the spill fades away.
 * Entering and leaving the spill target switches mopping on and off. While mopping, each physics
 * step in which the mop moved more than 25 units since the previous step counts as a stroke, but
 * only when the throttle counter is at zero. Each counted stroke fades the spill and lightens the
 * mop head, and every fourth one plays a mop sound. When the spill's alpha reaches zero, input is
 * blocked and the task completes.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Prefabs.UI.Task_Panels.Common;
using static GamepadCursor;

namespace Prefabs.UI.Task_Panels.Godzilla
{
    public class MopFloor_IO : DraggableTaskPanel, IGamepadCursor, IGamepadCursorUpdate
    {
        [SerializeField] private RectTransform mop;
        [SerializeField] private Image mopBottom; // for color changing cleaning process
        [SerializeField] private Image spill;
        [Header("Audio")]
        [SerializeField] private AudioClip[] mopSounds;
        private const float MOP_MINIMUM_DISTANCE = 25f;
        /// <summary>
        /// After a counted stroke, the next 25 physics steps spent mopping cannot count another.
        /// </summary>
        private const byte MOP_UPDATE_INTERVAL = 25;
        /// <summary>
        /// Counts down 3, 2, 1, 0 over counted strokes, so a sound plays on every fourth one; it
        /// starts at 0, so the first counted stroke plays at once.
        /// </summary>
        private const byte MOP_SOUND_UPDATE_INTERVAL = 3;
        private const float SPILL_FADE_SPEED = 0.1f;

        /// <summary>
        /// Overwritten at the end of every FixedUpdate, so the distance test measures movement over
        /// one physics step, not since the last counted stroke.
        /// </summary>
        private Vector2 mopLastPosition;
        private DraggableItem draggableItem;
        private Vector2 mopResetPosition;

        private byte mopUpdateCounter;
        private byte mopSoundUpdateCounter;

        private bool isMoppingSpill;

        protected override void Awake()
        {
            base.Awake();
            draggableItem = GetComponentInChildren<DraggableItem>();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            mopResetPosition = draggableItem.Position;
            GamepadCursor?.OnPanelOpened(this);
        }

        private void OnDisable()
        {
            GamepadCursor?.OnPanelClosed();
        }

        private void Update()
        {
            GamepadNavigation();
        }

        private void FixedUpdate()
        {
            // mopping animation
            if (isMoppingSpill)
            {
                //if at least 25 position units of difference between mop and last recorded position
                if (mopUpdateCounter == 0 && Vector2.Distance((Vector2)mop.position, mopLastPosition) > MOP_MINIMUM_DISTANCE)
                {
                    // Moves the spill colour toward transparent white by SPILL_FADE_SPEED through
                    // the Lerped extension, once per counted stroke.
                    spill.color = spill.color.Lerped(new Color(1f, 1f, 1f, 0f), SPILL_FADE_SPEED);
                    // Brightens the mop head by 0.01 per colour channel each counted stroke,
                    // leaving alpha unchanged.
                    mopBottom.color += new Color(.01f, .01f, .01f, 0f);
                    mopUpdateCounter = MOP_UPDATE_INTERVAL;

                    //half interval play mop sound
                    if (mopSoundUpdateCounter > 0) mopSoundUpdateCounter--;
                    else
                    {
                        PlaySFXFromAudioManager(mopSounds.GetRandomValue(), mop.gameObject);
                        mopSoundUpdateCounter = MOP_SOUND_UPDATE_INTERVAL;
                    }

                    // Completion is checked only after a counted stroke, so the task ends on the
                    // stroke that brings alpha to zero or below.
                    if (spill.color.a <= 0f)
                    {
                        isMoppingSpill = false;
                        // Turns off canvas input and stops the mop before CompleteTask, so no
                        // further drags or strokes come in.
                        GameCanvas.interactable = false;
                        StopDraggableItem();
                        CompleteTask();
                    }
                }

                // The throttle only counts down while mopping; leaving the spill freezes it at its
                // current value.
                if (mopUpdateCounter > 0) mopUpdateCounter--;
            }

            mopLastPosition = mop.position;
        }

        public void PickUpMop()
        {
            draggableItem.GrabItem(true);
            // The mop head receives raycasts only while the mop is held; DropMop turns this off
            // again.
            mopBottom.raycastTarget = true;
        }

        public void DropMop()
        {
            draggableItem.DropItem();
            mopBottom.raycastTarget = false;
        }

        public void EnterMopTarget()
        {
            isMoppingSpill = true;
            StopDraggableItem();
        }

        public void ExitMopTarget()
        {
            // Stops counting strokes, but the throttle counters keep their values for the next
            // entry.
            isMoppingSpill = false;
        }

        public void OnGamepadConnected()
        {
            // A gamepad takes hold of the mop as soon as it connects.
            PickUpMop();
        }

        public void OnGamepadDisconnected(bool closingPanel)
        {
            // Disconnecting always drops the mop, whether or not the panel is closing.
            DropMop();
        }

        public void OnGamepadUpdate()
        {
        }
    }
}
