/*
 * Runs a shooting-gallery mini game. One target type, bees or bears, is chosen at random each
 * session, and only that type slides across a clamped horizontal range each fixed step while the
 * other type is parked aside. Clicking a moving target of the chosen type scores a point and
 * starts a fall coroutine, and reaching SCORE_TO_WIN completes the task. A target that reaches
 * either end of the range falls without scoring, and every fall ends in ResetTarget, which puts
 * the peg back at y 0 so it moves again. Target is a struct, so methods read a slot of targetPool,
 * edit the copy and write it back.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Handlers.GameHandlers.PlayerHandlers;

namespace Prefabs.UI.Task_Panels.Carnival
{
    public class ShootingGallery_IO : Prefabs.UI.Task_Panels.Common.TaskPanel
    {
        [Header("References")]
        [SerializeField] private RectTransform mainFrame;
        [SerializeField] private Target[] targetPool;
        [SerializeField] private Image crosshair;
        [SerializeField] private TextMeshProUGUI scoreText;
        [SerializeField] private GamepadCursor gamepadCursor;

        [Header("Values")]
        [SerializeField] private AudioClip shotSfx;
        /// <summary>
        /// Bounds for a peg's x; FixedUpdate clamps to these exact values, which is what lets the
        /// equality tests elsewhere detect an edge.
        /// </summary>
        [SerializeField] private MinMaxRange screenRange;
        private int currentScore;
        private const int ACHIEVEMENT_ID = 100080249;
        private bool shootOnlyBees;

        private const float TARGET_MOVE_SPEED = 1.6f;
        /// <summary>
        /// Despite the name, this is how many units a falling peg drops per fixed step: from y 0 it
        /// passes -700 after 47 steps (46 × 15 = 690, 47 × 15 = 705).
        /// </summary>
        private const int TARGET_FALLING_TIME = 15;
        /// <summary>
        /// Used both as the x shift in units and as the degrees of spin per fixed step while a peg
        /// falls.
        /// </summary>
        private const int TARGET_ROTATE_SPEED = 4;
        private const int SCORE_TO_WIN = 12;

        protected override void OnEnable()
        {
            base.OnEnable();

            // Setup waits one frame after the base enable before touching the cursor and the
            // targets.
            StartCoroutine(Managers.WaitUtils.WaitForFrames(1, _ =>
            {
                gamepadCursor.IParent = GetComponent<RectTransform>();
                crosshair.gameObject.SetActive(false);
                // The static lock is opened only to force gamepad cursor mode on, then closed
                // again so the state stays fixed while the panel is open.
                GamepadCursor.canChangeGamepadState = true;
                GamepadCursor.SetGamepadState(true);
                GamepadCursor.canChangeGamepadState = false;

                // The shuffled copy is not written back: each target is reset in its own slot, as
                // the slot index that OnTargetClicked receives is fixed by the target's click handler.
                var targets = (Target[])targetPool.Clone();

                targets.Shuffle();

                // A 50/50 pick of which target type is the goal for this session.
                shootOnlyBees = UnityEngine.Random.Range(0, 2) == 0;

                for (ushort i = 0; i < targetPool.Length; i++)
                {
                    var tempTarget = targetPool[i];

                    tempTarget.peg.rectTransform.anchoredPosition = Vector2.zero;

                    // Targets of the other type are parked at x -90, and FixedUpdate never moves
                    // them.
                    if ((shootOnlyBees && tempTarget.type == TargetType.Bear) ||
                    (!shootOnlyBees && tempTarget.type == TargetType.Bee))
                    {
                        tempTarget.peg.rectTransform.anchoredPosition = Vector2.left * 90;
                    }

                    tempTarget.isHit = false;

                    // Stops a fall left running from a previous session so it cannot reset a peg
                    // after setup.
                    if (tempTarget.fallingCoroutine != null)
                        StopCoroutine(tempTarget.fallingCoroutine);

                    targetPool[i] = tempTarget;
                }

                currentScore = 0;

                UpdateScoreText();
            }));
        }
        private void OnDisable()
        {
            // Hands cursor mode back to whatever input device the player is currently using.
            GamepadCursor.SetGamepadState(PlayerInputManager.IsCurrentlyUsingGamepad);

            foreach (var target in targetPool)
            {
                StopCoroutine(target.fallingCoroutine);
            }
        }

        private void Update()
        {
            // Holding B closes the panel only while a PlayableEntity instance exists.
            if (PlayerInputManager.MenuController.B.WasHeld && PlayableEntity.Instance != null)
            {
                GamepadCursor.SetGamepadState(false);
                Close();
            }
        }
        private void FixedUpdate()
        {
            for (ushort i = 0; i < targetPool.Length; i++)
            {
                var target = targetPool[i];

                // Only targets of the goal type move: 1.6 units right per fixed step, or 1.6 left
                // while hit. During a fall C_OnTargetHit adds 4 to the right, so a hit peg drifts
                // 2.4 right per step.
                if ((shootOnlyBees && target.type == TargetType.Bee))
                {
                    var temp = target.peg.rectTransform.anchoredPosition;
                    temp.x += target.isHit ? -TARGET_MOVE_SPEED : TARGET_MOVE_SPEED;

                    temp.x = Mathf.Clamp(temp.x,
                        screenRange.minValue,
                        screenRange.maxValue);

                    target.peg.rectTransform.anchoredPosition = temp;
                    CheckToResetTopTarget(i);
                }
                else if (!shootOnlyBees && target.type == TargetType.Bear)
                {
                    var temp = target.peg.rectTransform.anchoredPosition;
                    temp.x += target.isHit ? -TARGET_MOVE_SPEED : TARGET_MOVE_SPEED;

                    temp.x = Mathf.Clamp(temp.x,
                        screenRange.minValue,
                        screenRange.maxValue);

                    target.peg.rectTransform.anchoredPosition = temp;
                    CheckToResetBottomTarget(i);
                }
            }
        }

        private void CheckForWin()
        {
            UpdateScoreText();

            if (currentScore >= SCORE_TO_WIN)
                CompleteTask();
        }

        public void OnTargetClicked(int targetIndex)
        {
            PlayShotSfx();

            var target = targetPool[targetIndex];

            // Clicking a non-goal target that is not falling plays the error sound and scores
            // nothing.
            if ((shootOnlyBees && target.type != TargetType.Bee && target.isHit == false) ||
                (!shootOnlyBees && target.type != TargetType.Bear && target.isHit == false))
            {
                UI_Audio_Manager.instance.PlayWrong();
                return;
            }

            // Pegs sitting on either bound are already leaving and pegs already hit are falling,
            // so a click on either is ignored apart from the shot sound.
            if (target.peg.rectTransform.anchoredPosition.x == screenRange.minValue ||
                target.peg.rectTransform.anchoredPosition.x == screenRange.maxValue ||
                target.isHit)
            {

                return;
            }

            // The score goes up before isHit is stored. CheckForWin may therefore complete the
            // task on the twelfth hit, before this target's fall coroutine starts.
            currentScore++;

            CheckForWin();

            target.isHit = true;
            // The stored handle lets ResetTarget, OnEnable and OnDisable stop this fall later.
            target.fallingCoroutine = StartCoroutine(C_OnTargetHit(targetIndex));
            targetPool[targetIndex] = target;
        }

        private IEnumerator C_OnTargetHit(int targetIterator)
        {
            // The copy is read once, but peg is a reference, so moving its RectTransform still
            // moves the target on screen.
            var target = targetPool[targetIterator];
            while (target.peg.rectTransform.anchoredPosition.y > -700)
            {
                var temp = target.peg.rectTransform.anchoredPosition;
                temp.y -= TARGET_FALLING_TIME;
                temp.x += TARGET_ROTATE_SPEED;
                target.peg.rectTransform.anchoredPosition = temp;
                target.peg.rectTransform.localEulerAngles += Vector3.forward * TARGET_ROTATE_SPEED;
                yield return new WaitForFixedUpdate();
            }

            yield return new WaitForFixedUpdate();
            ResetTarget(targetIterator);
        }

        /// <summary>
        /// Called only for bees. Once x reaches a bound, the peg falls as if shot but scores
        /// nothing, and isHit stays false, so FixedUpdate keeps pushing it right.
        /// </summary>
        private void CheckToResetTopTarget(int targetIndex)
        {
            var target = targetPool[targetIndex];
            if (target.peg.rectTransform.anchoredPosition.x == screenRange.minValue
                            || target.peg.rectTransform.anchoredPosition.x == screenRange.maxValue)
            {
                var coroutine = C_OnTargetHit(targetIndex);
                target.fallingCoroutine = StartCoroutine(coroutine);
                target.isHit = false;
                targetPool[targetIndex] = target;
            }
        }
        /// <summary>
        /// Same edge rule as CheckToResetTopTarget, applied to bears.
        /// </summary>
        private void CheckToResetBottomTarget(int targetIndex)
        {
            var target = targetPool[targetIndex];
            if (target.peg.rectTransform.anchoredPosition.x == screenRange.minValue
                || target.peg.rectTransform.anchoredPosition.x == screenRange.maxValue)
            {
                var coroutine = C_OnTargetHit(targetIndex);
                target.fallingCoroutine = StartCoroutine(coroutine);
                target.isHit = false; ;
                targetPool[targetIndex] = target;
            }
        }
        /// <summary>
        /// Keeps the peg's x where the fall left it, so the target resumes sliding from there.
        /// </summary>
        private void ResetTarget(int targetIndex)
        {
            var target = targetPool[targetIndex];

            var temp = target.peg.rectTransform.anchoredPosition;
            temp.y = 0;
            target.peg.rectTransform.anchoredPosition = temp;
            target.peg.rectTransform.localEulerAngles = Vector3.zero;
            target.isHit = false;
            targetPool[targetIndex] = target;
            StopCoroutine(target.fallingCoroutine);

            // Once the score is exactly 12 the reset is silent; below that, each reset plays the
            // gunshot cue.
            if (currentScore == 12) return;
            UI_Audio_Manager.instance.PlayGunshot();
        }
        private void UpdateScoreText()
        {
            // The "/12" label is fixed text and matches SCORE_TO_WIN only as long as both say 12.
            scoreText.SetText($"<b>{currentScore}</b><size=65>/12</size>".FontSize(105));
        }
        private void PlayShotSfx()
        {
            // The shot sound plays only for a left mouse press this frame, so a click raised any
            // other way is silent.
            if (Input.GetMouseButtonDown(0))
            {
                LocalPlayer.GetLocalAudio().PlayOneShot(shotSfx);
            }
        }

        /// <summary>
        /// Target is a value type: isHit and the coroutine handle must be written back into
        /// targetPool, while changes made through peg need no write-back.
        /// </summary>
        [System.Serializable]
        private struct Target
        {
            public TargetType type;
            public Image peg;
            public bool isHit;
            public Coroutine fallingCoroutine;
        }
        private enum TargetType : byte
        {
            Bear,
            Bee
        }
    }
}
