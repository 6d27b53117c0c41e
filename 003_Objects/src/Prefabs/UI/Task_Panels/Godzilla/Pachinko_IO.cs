/*
 * Runs a pachinko task in which pressing the trigger launches balls until goal holes have added up
 * 13 points. PressTrigger works only while the trigger is idle: it tweens the lever and arrow with
 * DOTween, spawns a ball with a random upward force if fewer than 16 are alive, and sets the
 * trigger to PulledDown. FixedUpdate runs only while the canvas is interactable. It moves the
 * trigger through PulledDown, Recovering and back to Idle, spaces out bounce sounds, shrinks balls
 * that entered a hole and destroys balls that fell off the board. Goal triggers call BallHitGoal,
 * which adds points and updates the remaining count, scoring and closing the panel at 13. Every
 * enable clears leftover balls and resets the count.
 */
using System.Collections.Generic;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

namespace Prefabs.UI.Task_Panels.Godzilla
{
    public class Pachinko_IO : TaskPanel
    {
        private const float TRIGGER_MAX_ROTATION_X = 35f;
        private const float TRIGGER_ROTATION_SPEED_PULLED_DOWN = 0.4f;
        private const float TRIGGER_ROTATION_SPEED_RECOVERING = 0.2f;

        /// <summary>
        /// The Y range of the arrow tweens: it moves to the max when triggerArrowGoingUp is set and
        /// to the min otherwise.
        /// </summary>
        private const float TRIGGER_ARROW_MAX_Y = -212f;
        private const float TRIGGER_ARROW_MIN_Y = -242f;

        /// <summary>
        /// Together with the three constants below, these set the range of the one-off force given
        /// to each new ball: X in [-140, 140], Y in [1080, 1900].
        /// </summary>
        private const float BALL_VELOCITY_X_MIN = -140f;
        private const float BALL_VELOCITY_X_MAX = 140f;
        private const float BALL_VELOCITY_Y_MIN = 1080f;
        private const float BALL_VELOCITY_Y_MAX = 1900f;

        private const float BALL_DESPAWN_Y = -410f;

        /// <summary>
        /// The cap on balls alive at once; at 16, a press still animates the trigger but spawns
        /// nothing.
        /// </summary>
        private const byte MAX_SPAWNED_BALLS = 16;
        /// <summary>
        /// The point total that wins; the on-screen number counts down from here.
        /// </summary>
        private const byte COLLECTED_BALLS_TO_WIN = 13;

        /// <summary>
        /// Each step a hole-bound ball loses 0.05 scale, so from scale 1 it drops to about 0.1 and
        /// is destroyed after roughly 18 steps.
        /// </summary>
        private const float BALL_ROLLING_INTO_HOLE_SCALE_SPEED = 0.05f;
        private const float BALL_ROLLING_INTO_HOLE_SCALE_CUTOFF = 0.1f;

        /// <summary>
        /// The shortest gap between bounce sounds, in seconds.
        /// </summary>
        private const float BALL_SOUND_MIN_DELAY = 0.1f;

        [SerializeField] private Image triggerImage;
        [SerializeField] private Image triggerArrow;
        [SerializeField] private PachinkoBall ballPrefab;
        [SerializeField] private RectTransform ballParent;
        [SerializeField] private TextMeshProUGUI ballsLeftToCollect;
        [SerializeField] private float ballSpawnPositionY;
        [SerializeField] private Vector2 ballSpawnPositionRangeX;
        [Header("Sound")]
        [SerializeField] private AudioClip[] springSounds;
        [SerializeField] private AudioClip[] ballBounceSound;
        [SerializeField] private AudioClip scoreSound;

        private enum TriggerState : byte
        {
            Idle,
            PulledDown,
            Recovering
        }

        /// <summary>
        /// Gates PressTrigger, which acts only in Idle, and selects the motion UpdateTrigger
        /// applies.
        /// </summary>
        private TriggerState triggerState;

        /// <summary>
        /// Set on the first press, which also sets triggerArrowGoingUp.
        /// </summary>
        private bool triggerPulledOnce;
        private bool triggerArrowGoingUp;

        private List<PachinkoBall> spawnedBalls;
        private byte ballsCollected;

        /// <summary>
        /// Counts down each physics step; PlayScoreSound plays only when this is at or below zero
        /// and resets it to 0.5 on every call.
        /// </summary>
        private float scoreSoundDelay;
        private float bounceSoundDelay;

        protected override void OnEnable()
        {
            base.OnEnable();
            // The list is created on the first enable; later enables destroy any balls left over
            // from before, and the truth test skips Unity objects that are already destroyed.
            spawnedBalls ??= new List<PachinkoBall>();

            foreach (PachinkoBall ball in spawnedBalls)
            {
                if (ball)
                    Destroy(ball.gameObject);
            }

            spawnedBalls.Clear();
            ballsCollected = 0;

            ballsLeftToCollect.ForceMeshUpdate(true);
            // Shows the points still needed, e.g. 13 - 0 = "13" on open; the empty-string
            // concatenation turns the int into text.
            ballsLeftToCollect.text = COLLECTED_BALLS_TO_WIN - ballsCollected + "";
        }

        private void OnDisable()
        {
            // Kills any running tweens with these two IDs when the panel closes.
            DOTween.Kill("PachinkoButton");
            DOTween.Kill("PachinkoButtonScale");
        }

        public void PressTrigger()
        {
            // when brand new
            if (!triggerPulledOnce)
            {
                triggerPulledOnce = true;
                triggerArrowGoingUp = true;
            }

            // Any press lets the next physics step play a bounce sound, provided a ball qualifies
            // then.
            bounceSoundDelay = 0f;

            // pull trigger down
            if (triggerState == TriggerState.Idle)
            {
                // Random.value is in [0, 1], so the pull strength is in [0.5, 1]; e.g. value 0.4
                // gives 0.8, which means a 28° lever tilt, sound pitch 1.2 and arrow tweens of
                // 0.32 s.
                float springPullRandom = 1f - Random.value * 0.5f; // 0.5 ~ 1f
                // Tweens the lever down to y = -30 over 0.4 s, tagged so OnDisable can kill it.
                triggerImage.rectTransform.DOAnchorPosY(-30f, 0.4f).SetUpdate(false).SetId("PachinkoButton");
                triggerImage.rectTransform.rotation = Quaternion.Euler(TRIGGER_MAX_ROTATION_X * springPullRandom, 0f, 0f);
                // A weaker pull raises the pitch: 1 + (1 - strength), from 1.0 at a full pull to
                // 1.5 at the weakest.
                PlaySFXFromAudioManager(SFXIndex.GodzillaClicker_LeverDown, null, 1f + (1f - springPullRandom));

                if (triggerArrowGoingUp)
                {
                    triggerArrow.rectTransform.DOAnchorPosY(TRIGGER_ARROW_MAX_Y, 0.4f * springPullRandom).SetUpdate(false).SetId("PachinkoArrow");

                    // The hop sequence moves the arrow to max+5, then max-5, then back to max,
                    // each step taking 0.4 × strength seconds.
                    Sequence arrowHopSequenceAsc = DOTween.Sequence().SetUpdate(false).SetId("PachinkoArrow");

                    arrowHopSequenceAsc.Append(triggerArrow.rectTransform.DOAnchorPosY(TRIGGER_ARROW_MAX_Y + 5f, 0.4f * springPullRandom)).SetUpdate(false)
                        .Append(triggerArrow.rectTransform.DOAnchorPosY(TRIGGER_ARROW_MAX_Y - 5f, 0.4f * springPullRandom)).SetUpdate(false)
                        .Append(triggerArrow.rectTransform.DOAnchorPosY(TRIGGER_ARROW_MAX_Y, 0.4f * springPullRandom)).SetUpdate(false);
                }
                else
                    triggerArrow.rectTransform.DOAnchorPosY(TRIGGER_ARROW_MIN_Y, 0.4f * springPullRandom).SetUpdate(false).SetId("PachinkoArrow");

                // Only the ball spawn is capped; the lever still animates and the state still
                // changes when 16 balls are alive.
                if (spawnedBalls.Count < MAX_SPAWNED_BALLS)
                {
                    PachinkoBall ball = Instantiate(ballPrefab);
                    ball.transform.SetParent(ballParent);
                    // Spawn X is interpolated between ballSpawnPositionRangeX.x and .y, e.g. a
                    // range of (-100, 100) and a value of 0.25 give -50.
                    ball.transform.localPosition = new Vector2(ballSpawnPositionRangeX.x + Random.value * (ballSpawnPositionRangeX.y - ballSpawnPositionRangeX.x), ballSpawnPositionY);
                    ball.SetMaster(this);
                    // The force is applied once with the default force mode; both components are
                    // drawn independently within the constant ranges.
                    ball.Rigidbody2D.AddForce(new Vector2(BALL_VELOCITY_X_MIN + Random.value * (BALL_VELOCITY_X_MAX - BALL_VELOCITY_X_MIN), BALL_VELOCITY_Y_MIN + Random.value * (BALL_VELOCITY_Y_MAX - BALL_VELOCITY_Y_MIN)));
                    spawnedBalls.Add(ball);
                }

                // Further presses are ignored until UpdateTrigger has returned the state to Idle.
                triggerState = TriggerState.PulledDown;
            }
        }

        private void FixedUpdate()
        {
            // While input is off, which includes after a win, the trigger animation, sound timers
            // and ball cleanup all pause.
            if (!GameCanvas.interactable) return;
            UpdateTrigger();

            scoreSoundDelay -= Time.fixedDeltaTime;

            //Play bounce sound every few balls, don't stack bounce noises if two balls bounce
            bounceSoundDelay -= Time.fixedDeltaTime;

            if (bounceSoundDelay <= 0f)
            {
                for (int i = 0; i < spawnedBalls.Count; i++)
                {
                    // A bounce sound plays when any ball's body is kinematic, at most one per
                    // BALL_SOUND_MIN_DELAY, with pitch between 0.8 and 1.1.
                    if (spawnedBalls[i].Rigidbody2D.isKinematic)
                    {
                        PlaySFXFromAudioManager(ballBounceSound.GetRandomValue(), null, 0.8f + Random.value * 0.3f);
                        bounceSoundDelay = BALL_SOUND_MIN_DELAY;
                        break;
                    }
                }
            }

            // shrink balls rolling into a hole and remove balls that left the board
            for (int i = spawnedBalls.Count - 1; i >= 0; i--)
            {
                // Iterating backwards keeps RemoveAt from skipping the element that moves into
                // index i.
                PachinkoBall ball = spawnedBalls[i];

                if (ball.RollingIntoHole)
                {
                    ball.transform.localScale -= Vector3.one * BALL_ROLLING_INTO_HOLE_SCALE_SPEED;

                    // Only X is checked because all three axes shrink together.
                    if (ball.transform.localScale.x <= BALL_ROLLING_INTO_HOLE_SCALE_CUTOFF)
                    {
                        spawnedBalls.RemoveAt(i);
                        ball.DestroyBall();
                    }
                }
                else if (ball.transform.localPosition.y < BALL_DESPAWN_Y)
                {
                    // Balls that fall below local y = -410 are removed without scoring.
                    spawnedBalls.RemoveAt(i);
                    ball.DestroyBall();
                }
            }
        }

        private void UpdateTrigger()
        {
            if (triggerState == TriggerState.PulledDown)
            {
                const float pulledDownPosY = -30f;

                // Tilts the lever further by 0.4 × deltaTime degrees per step while its X angle is
                // between 0 and 35; in FixedUpdate, Time.deltaTime returns the fixed step.
                if (triggerImage.rectTransform.localEulerAngles.x > 0 && triggerImage.rectTransform.localEulerAngles.x < TRIGGER_MAX_ROTATION_X)
                    triggerImage.rectTransform.Rotate(new Vector3(TRIGGER_ROTATION_SPEED_PULLED_DOWN * Time.deltaTime, 0f, 0f));
                else if (triggerImage.rectTransform.localEulerAngles.x < 0 && triggerImage.rectTransform.localEulerAngles.x > -TRIGGER_MAX_ROTATION_X)
                    triggerImage.rectTransform.Rotate(new Vector3(-TRIGGER_ROTATION_SPEED_PULLED_DOWN * Time.deltaTime, 0f, 0f));

                if (triggerArrowGoingUp)
                {
                    // Below -30 the lever climbs by (-y + 29) × dt + 0.1 per step, e.g. y = -40
                    // with dt = 0.02 moves it up 1.48; once it reaches -30 it is snapped to (79,
                    // -30) and starts recovering.
                    if (triggerImage.rectTransform.anchoredPosition.y < pulledDownPosY)
                        triggerImage.rectTransform.anchoredPosition += new Vector2(0f, (-triggerImage.rectTransform.anchoredPosition.y + 29f) * Time.deltaTime + 0.1f);
                    else
                    {
                        // clamp pos and set revcovering state
                        triggerImage.rectTransform.anchoredPosition = new Vector2(79f, pulledDownPosY);
                        triggerState = TriggerState.Recovering;
                    }
                }
                else
                {
                    // Above -31 the step (-y - 31) × dt is negative and moves the lever down, e.g.
                    // y = -20 with dt = 0.02 moves it 0.22; at -31 or below it snaps to (79, -31)
                    // and starts recovering.
                    if (triggerImage.rectTransform.anchoredPosition.y > pulledDownPosY - 1f)
                        triggerImage.rectTransform.anchoredPosition += new Vector2(0f, (-triggerImage.rectTransform.anchoredPosition.y - 31f) * Time.deltaTime);
                    else
                    {
                        // clamp pos and set revcovering state
                        triggerImage.rectTransform.anchoredPosition = new Vector2(79f, pulledDownPosY - 1f);
                        triggerState = TriggerState.Recovering;
                    }
                }
            }
            else if (triggerState == TriggerState.Recovering)
            {
                // Unwinds the tilt by 0.4 × dt degrees per step while the angle is at least 0.2.
                if (Mathf.Abs(triggerImage.rectTransform.localEulerAngles.x) >= TRIGGER_ROTATION_SPEED_RECOVERING)
                {
                    if (triggerImage.rectTransform.localEulerAngles.x > 0)
                        triggerImage.rectTransform.Rotate(new Vector3(-TRIGGER_ROTATION_SPEED_RECOVERING * Time.deltaTime * 2f, 0f, 0f));
                    else if (triggerImage.rectTransform.localEulerAngles.x < 0) triggerImage.rectTransform.Rotate(new Vector3(TRIGGER_ROTATION_SPEED_RECOVERING * Time.deltaTime * 2f, 0f, 0f));
                }

                if (triggerArrowGoingUp)
                {
                    // Above -212 the lever moves by (-y - 217) × dt, e.g. y = -30 with dt = 0.02
                    // moves it down 3.74; at -212 or below it snaps to (79, -212) and returns to
                    // Idle.
                    if (triggerImage.rectTransform.anchoredPosition.y > -212f)
                        triggerImage.rectTransform.anchoredPosition += new Vector2(0, (triggerImage.rectTransform.anchoredPosition.y * -1 - 217f) * Time.deltaTime);
                    else
                    {
                        // clamp pos and set idle state
                        triggerImage.rectTransform.anchoredPosition = new Vector2(79, -212f);
                        triggerState = TriggerState.Idle;
                    }
                }
                else
                {
                    // The lever moves only while it is below -215, so one that starts recovering
                    // at -31 snaps straight to (79, -215) and goes Idle.
                    if (triggerImage.rectTransform.anchoredPosition.y < -215f)
                        triggerImage.rectTransform.anchoredPosition += new Vector2(0, (triggerImage.rectTransform.anchoredPosition.y * -1 - 213f) * Time.deltaTime);
                    else
                    {
                        // clamp pos and set idle state
                        triggerImage.rectTransform.anchoredPosition = new Vector2(79, -215f);
                        triggerState = TriggerState.Idle;
                    }
                }
            }
        }

        public void BallHitGoal(Rigidbody2D _ballBody, byte _goalValue)
        {
            if (ballsCollected >= COLLECTED_BALLS_TO_WIN) return;

            // Points add by byte arithmetic, e.g. 11 + 3 = 14, which wins; a goal value large
            // enough to push the sum past 255 wraps around, since the default context is
            // unchecked.
            ballsCollected += _goalValue;

            if (ballsCollected >= COLLECTED_BALLS_TO_WIN)
            {
                // On a win the count is held at 13, so later goals return early until the panel
                // is enabled again.
                ballsCollected = COLLECTED_BALLS_TO_WIN;
                // The task scores and closes, and then input is turned off, which also halts
                // FixedUpdate.
                ScoreEarned();
                CompleteAndClose();
                GameCanvas.interactable = false;
            }
            else
            {
                ballsLeftToCollect.ForceMeshUpdate(true);
                // E.g. 5 points collected shows 8.
                ballsLeftToCollect.text = COLLECTED_BALLS_TO_WIN - ballsCollected + "";

                for (int i = 0; i < spawnedBalls.Count; i++)
                {
                    // The ball is matched by its rigidbody; if it is no longer in the list, the
                    // points still count but nothing shrinks and no score sound plays.
                    if (spawnedBalls[i].Rigidbody2D == _ballBody)
                    {
                        spawnedBalls[i].SetRollingIntoHole();
                        PlayScoreSound();
                        break;
                    }
                }
            }
        }

        private void PlayScoreSound()
        {
            if (scoreSoundDelay <= 0)
            {
                PlaySFXFromAudioManager(scoreSound);
            }

            // Reset on every goal, so goals less than 0.5 s apart keep the score sound silent.
            scoreSoundDelay = 0.5f;
        }

        public void BallHitObstacle()
        {
            // Pushes the delay below zero so the next physics step passes the bounce check; e.g.
            // with a 0.02 s step it becomes -0.6.
            bounceSoundDelay = -Time.fixedDeltaTime * 30f; // make sure it plays the sound fairly quickly now
        }
    }
}
