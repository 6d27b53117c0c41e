/*
 * Runs a button-pressing minigame panel made of several gauges. Each frame, every gauge's fill
 * drains at its own rate, a button press raises it, and a goal band moves and resizes along the
 * same axis. GaugeSetup owns one gauge's state, UI layout and sounds. The panel enables all gauges
 * when it is enabled, ticks them from its own Update, and routes presses to them by index.
 * CheckGoalCondition needs every gauge inside its band at the same time and adds up time while
 * that holds; once that time passes a drawn duration, the gauges are ended and the panel closes as
 * a success, sends the achievement, notifies win subscribers and completes the task.
 */
using System;
using UnityEngine.UI;
using UnityEngine;
using Managers;
using Assets.CoreScripts;

namespace Prefabs.UI.Task_Panels.Common
{
    /// <summary>
    /// Input arrives through PushButton(int), which the local player's UIInputManager can reach
    /// because OnEnable stores this panel on it and OnDisable clears it again.
    /// </summary>
    public class MultipleGauges_IO : TaskPanel
    {
        /// <summary>
        /// Selects which RectTransform axis a gauge uses; by the code, Horizontal drives the height
        /// and the goal sign's y anchors, and Vertical drives the width and the x anchors.
        /// </summary>
        public enum GaugeType
        {
            Horizontal,
            Vertical
        }

        #region GAUGE SETUP
        /// <summary>
        /// Per-gauge settings and runtime state, serialized inside the panel's gauges array; Enable
        /// must run before Update so the current values are drawn from the ranges, and Reset or End
        /// turns the gauge's animations off again.
        /// </summary>
        [System.Serializable]
        public class GaugeSetup
        {
            // --------------------------------------------------------------------------------------------------------------
            #region Setup
            private const string CST_ANIM_TRIGGER = "Play";

            [SerializeField] protected GaugeType gaugeType;
            [Separator("Refs", true)]
            [SerializeField] protected RectTransform gaugeRect;
            [SerializeField] protected Image gauge;
            [Space(10)]
            [SerializeField] protected RectTransform goalSignRect;
            [SerializeField] protected Image goalSign;
            [Space(10)]
            [SerializeField] protected Animator[] animations;
            [SerializeField] protected Animator highlightButtonAnim;

            [Separator("Sound", true)]
            [SerializeField] protected AudioSource soundSource;
            [SerializeField] protected AudioClip[] sfx;
            [SerializeField] protected AnimationCurve sfxCurvePitch;
            [SerializeField] protected AudioClip[] inGoalSfx;
            [SerializeField] protected AudioSource loopSource;
            [SerializeField] protected AudioClip loop;
            [SerializeField] protected AnimationCurve loopCurveVolume;

            [Separator("Tweakables", true)]
            [SerializeField] protected Color goalSignColorDefault;
            [SerializeField] protected Color goalSignColorIn;
            [Tooltip("The speed to decrease the gauge")]
            [SerializeField, MinMaxRange(0.01f, 10.0f)] protected MinMaxRange gaugeSpeedDecrease;
            [Tooltip("From 0 to 1, it will choose the value where the gauge will start decreasing")]
            [SerializeField, MinMaxRange(0.01f, 1f)] protected MinMaxRange startGaugeValue;
            /// <summary>
            /// Added to the fill value on each press, with the sum capped at 1; for example, a
            /// power of 0.15 pressed at a fill of 0.9 gives 1, not 1.05.
            /// </summary>
            [SerializeField, Range(0, 1f)] protected float pushButtonPower;



            [Header("Position modifier")]
            [Tooltip("The position of the Goal/Sign in the bar from 0 (bottom) to 1 (top) value")]
            [SerializeField, MinMaxRange(0.0f, 1.0f)] protected MinMaxRange goalPos;
            [Space]
            [SerializeField] protected bool isGoalPosAnimated;
            /// <summary>
            /// Used as the length passed to PingPong when the goal position animates without random
            /// direction changes, and as a factor of the Perlin sample coordinate when it does.
            /// </summary>
            [SerializeField, MinMaxRange(0.0f, 5.0f)] protected MinMaxRange goalPosAnimationSpeed;
            [SerializeField] protected bool isRandomlyChangingPosDirectionAnimated;
            /// <summary>
            /// Seconds between rolls of the random direction flip; a new delay is taken from the
            /// range after each roll.
            /// </summary>
            [SerializeField, MinMaxRange(0.0f, 5.0f)] protected MinMaxRange changePosDirectionDelay;

            [Header("Width modifier")]
            [Tooltip("The size of the Goal/Sign")]
            [SerializeField, MinMaxRange(0.0f, 1.0f)] protected MinMaxRange goalWidth;
            [SerializeField] protected bool isGoalWidthAnimated;
            [Space]
            [SerializeField, MinMaxRange(0.0f, 5.0f)] protected MinMaxRange goalWidthAnimationSpeed;
            [Tooltip("Color of the gauge according to the distance from the goal")]
            [SerializeField] protected Gradient fillingColor;
            [SerializeField] protected bool isRandomlyChangingWidthDirectionAnimated;
            [SerializeField, MinMaxRange(0.0f, 5.0f)] protected MinMaxRange changeWidthDirectionDelay;
            #endregion

            // --------------------------------------------------------------------------------------------------------------
            #region Private Variables
            protected float rdmOffset;

            //Tweakables
            protected float currentGaugeValue;
            /// <summary>
            /// Drawn once per Enable from the serialized ranges, so a gauge keeps the same speeds
            /// and sizes for one run.
            /// </summary>
            protected float currentGaugeSpeedDecrease;
            protected float currentGoalPos;
            protected float currentGoalWidth;
            protected float currentGaugeWidthSpeed;
            protected float currentGaugePosSpeed;

            //changePosition
            protected float changePos_nextTime;
            protected float changePos_valueRef;
            protected bool changePos_reverse;

            //changeWidth
            protected float changeWidth_nextTime;
            protected float changeWidth_valueRef;
            protected bool changeWidth_reverse;

            //Conditions
            protected MinMaxRange goalLimits;
            /// <summary>
            /// True only while the Image's fillAmount lies strictly between goalLimits' ends; a
            /// fill equal to either end counts as outside. It reads the Image, not
            /// currentGaugeValue.
            /// </summary>
            public bool IsInGoal => gauge.fillAmount < goalLimits.RangeEnd && gauge.fillAmount > goalLimits.RangeStart;
            #endregion

            // --------------------------------------------------------------------------------------------------------------
            #region Public Methods
            public void Enable()
            {
                // A per-gauge offset in 0..100 that shifts the time fed to PingPong and scales the
                // Perlin sample, so gauges enabled in the same frame do not move their goals in
                // step.
                rdmOffset = UnityEngine.Random.Range(0f,100f);

                gauge.gameObject.SetActive(true);
                goalSign.gameObject.SetActive(true);

                currentGaugeValue = startGaugeValue.Value;
                currentGaugeSpeedDecrease = gaugeSpeedDecrease.Value;
                currentGoalPos = goalPos.Value;
                currentGoalWidth = goalWidth.Value;
                currentGaugeWidthSpeed = goalWidthAnimationSpeed.Value;
                currentGaugePosSpeed = goalPosAnimationSpeed.Value;

                // Timers and directions are seeded only when the matching animation uses random
                // direction changes; otherwise the values left from an earlier run stay, but
                // UpdateAnimated does not read them.
                if (isGoalPosAnimated && isRandomlyChangingPosDirectionAnimated)
                {
                    float time = changePosDirectionDelay.Value;
                    changePos_nextTime = Time.time + time;
                    changePos_valueRef = UnityEngine.Random.Range(0f, 1f);
                    // Coin flip: a roll of 0.5 or more starts the direction reversed.
                    if (UnityEngine.Random.Range(0f, 1f) >= 0.5)
                        changePos_reverse = true;
                    else
                        changePos_reverse = false;
                }

                if (isGoalWidthAnimated && isRandomlyChangingWidthDirectionAnimated)
                {
                    float time = changeWidthDirectionDelay.Value;
                    changeWidth_nextTime = Time.time + time;
                    changeWidth_valueRef = UnityEngine.Random.Range(0f, 1f);
                    if (UnityEngine.Random.Range(0f, 1f) >= 0.5)
                        changeWidth_reverse = true;
                    else
                        changeWidth_reverse = false;
                }

                // Lays out the gauge and goal sign from the freshly drawn values before the first
                // Update.
                RefreshUISizesAndPoses();

                foreach(var a in animations)
                {
                    a.SetBool("enabled", true);
                }
                
                // The "enabled" bool switches the highlight animation on, and the trigger plays it
                // once right away.
                highlightButtonAnim.SetBool("enabled", true);
                highlightButtonAnim.SetTrigger(CST_ANIM_TRIGGER);
            }

            public void Reset()
            {
                // Restores the full opacity that End lowers to 0.7, before the default colour is
                // applied to the sign.
                goalSignColorDefault.a = 1;
                goalSignColorIn.a = 1;

                goalSign.color = goalSignColorDefault;

                gauge.gameObject.SetActive(false);
                goalSign.gameObject.SetActive(false);

                // Zeroes the sizes and centres the goal sign before the layout pass recomputes
                // from the current values.
                ResetWidth();
                ResetPos();

                RefreshUISizesAndPoses();

                foreach (var a in animations)
                {
                    a.SetBool("enabled", false);
                }

                highlightButtonAnim.SetBool("enabled", false);
            }

            /// <summary>
            /// Zeroes only one sizeDelta component and keeps the other: x for Horizontal, y for
            /// Vertical, on both the gauge and the goal sign.
            /// </summary>
            protected void ResetWidth()
            {
                if (gaugeType == GaugeType.Horizontal)
                {
                    gaugeRect.sizeDelta = new Vector2(0, gaugeRect.sizeDelta.y);
                    goalSignRect.sizeDelta = new Vector2(0, goalSignRect.sizeDelta.y);
                }
                else
                {
                    gaugeRect.sizeDelta = new Vector2(gaugeRect.sizeDelta.x, 0);
                    goalSignRect.sizeDelta = new Vector2(goalSignRect.sizeDelta.x, 0);
                }
            }

            /// <summary>
            /// Both branches set the logical goal position to 0.5 and centre the sign's x anchors
            /// on 0.5 by the current width; a width of 0.2 gives anchors 0.4 to 0.6. The y anchors
            /// are left unchanged.
            /// </summary>
            protected void ResetPos()
            {
                if (gaugeType == GaugeType.Horizontal)
                {
                    currentGoalPos = 0.5f;
                    goalSignRect.anchorMin = new Vector2(
                        0.5f - (currentGoalWidth / 2.0f),
                        goalSignRect.anchorMin.y
                        );
                    goalSignRect.anchorMax = new Vector2(
                        0.5f + (currentGoalWidth / 2.0f),
                        goalSignRect.anchorMax.y
                        );
                }
                else
                {
                    currentGoalPos = 0.5f;
                    goalSignRect.anchorMin = new Vector2(
                        0.5f - (currentGoalWidth / 2.0f),
                        goalSignRect.anchorMin.y
                        );
                    goalSignRect.anchorMax = new Vector2(
                        0.5f + (currentGoalWidth / 2.0f),
                        goalSignRect.anchorMax.y
                        );
                }
            }

            /// <summary>
            /// Does nothing while the gauge Image's object is inactive in the hierarchy, which is
            /// the state Reset leaves it in.
            /// </summary>
            public void Update()
            {
                if (gauge.gameObject.activeInHierarchy)
                {
                    UpdateAnimated();
                    UpdateSound();
                }
            }

            /// <summary>
            /// Drains the fill, recomputes the goal position and width, then redoes the layout. For
            /// example, a drain speed of 0.5 at 60 fps lowers the fill by about 0.0083 per frame,
            /// never below 0.
            /// </summary>
            protected void UpdateAnimated()
            {
                //update gauge
                currentGaugeValue = Mathf.Max(currentGaugeValue - (currentGaugeSpeedDecrease * Time.deltaTime), 0);

                //Randomly change Poses Animated Pos & Width
                if (isGoalPosAnimated)
                {
                    // The sign's colour follows IsInGoal, but only in gauges whose goal position
                    // animates.
                    Color c;
                    if (IsInGoal)
                        c = goalSignColorIn;
                    else
                        c = goalSignColorDefault;
                    goalSign.color = c;

                    if (isRandomlyChangingPosDirectionAnimated)
                    {
                        // When the delay runs out, a new coin flip may toggle the direction, and
                        // the next roll is scheduled from now.
                        if(Time.time >= changePos_nextTime)
                        {
                            changePos_valueRef = UnityEngine.Random.Range(0f, 1f);
                            if (UnityEngine.Random.Range(0f, 1f) >= 0.5)
                                changePos_reverse = !changePos_reverse;

                            float time = Time.time + changePosDirectionDelay.Value;
                            changePos_nextTime = time;
                        }
                        
                        // The base position comes from PingPong of the offset time with length 1.
                        // InverseLerp(0, 1, x) only clamps it to 0..1, and the next line then
                        // clamps it into goalLimits.
                        if (changePos_reverse)
                            currentGoalPos = Mathf.InverseLerp(0f, 1f, PingPong( Time.time + (rdmOffset * 10), 1));
                        else
                            currentGoalPos = Mathf.InverseLerp(0f, 1f, PingPong(Time.time + (rdmOffset * 10), 1));

                        currentGoalPos = Mathf.Max(Mathf.Min(currentGoalPos, goalLimits.RangeEnd), goalLimits.RangeStart);

                        //smooth the sliding
                        var animPos = Time.time * rdmOffset * 10.0f * currentGaugePosSpeed;
                        // Perlin jitter is added on top, scaled by the position minus 1.75 widths
                        // and clamped to the limits. For example, position 0.5, width 0.2 and
                        // limits 0.2 to 0.8 give val = max(0.15, 0.2) = 0.2, and a noise sample of
                        // 0.5 moves the goal to 0.6.
                        float val = Mathf.Max( Mathf.Min(currentGoalPos - currentGoalWidth *1.75f, goalLimits.RangeEnd), goalLimits.RangeStart);
                        currentGoalPos = ( currentGoalPos + (Mathf.PerlinNoise(animPos, animPos) * val) );

                        // Final clamp keeps the jittered position inside goalLimits.
                        if (currentGoalPos > goalLimits.RangeEnd)
                            currentGoalPos = goalLimits.RangeEnd;
                        else if (currentGoalPos  < goalLimits.RangeStart)
                            currentGoalPos = goalLimits.RangeStart;
                    }
                    else
                        currentGoalPos = Mathf.InverseLerp(0, 1, PingPong(Time.time, currentGaugePosSpeed));
                }

                if (isGoalWidthAnimated)
                {

                    if (isRandomlyChangingWidthDirectionAnimated)
                    {
                        if (Time.time >= changeWidth_nextTime)
                        {
                            changeWidth_valueRef = UnityEngine.Random.Range(0f, 1f);
                            if (UnityEngine.Random.Range(0f, 1f) >= 0.5)
                                changeWidth_reverse = !changeWidth_reverse;

                            float time = Time.time + changeWidthDirectionDelay.Value;
                            changeWidth_nextTime = time;
                        }

                        if (changeWidth_reverse)
                            currentGoalWidth = Mathf.InverseLerp(0f, 1f, PingPong(Time.time + (rdmOffset * 10), 1));
                        else
                            currentGoalWidth = Mathf.InverseLerp(0f, 1f, PingPong(Time.time + (rdmOffset * 10), 1));

                        // The width is clamped into the goalWidth range before the noise is added,
                        // and no clamp follows. For example, 0.2 with a noise sample of 0.5
                        // becomes 0.25, which lies above the range end whenever that end is below
                        // 0.25.
                        currentGoalWidth = Mathf.Max(Mathf.Min(currentGoalWidth, goalWidth.RangeEnd), goalWidth.RangeStart);

                        //smooth the sliding
                        var animPos = Time.time * rdmOffset * 10.0f * currentGaugeWidthSpeed;
                        currentGoalWidth = (currentGoalWidth + (Mathf.PerlinNoise(animPos, animPos) * currentGoalWidth/2));
                    }
                    else
                        currentGoalWidth = Mathf.InverseLerp(0, 1, PingPong(Time.time, currentGaugeWidthSpeed));
                }

                // The layout is recomputed every frame, even when neither animation is on, so the
                // drained fill is shown.
                RefreshUISizesAndPoses();
            }

            /// <summary>
            /// Runs every frame: while in goal, the loop is requested again each frame through the
            /// audio manager; otherwise the loop source is stopped and silenced.
            /// </summary>
            protected void UpdateSound()
            {
                if (IsInGoal)
                    PlayLoop();
                else
                    StopLoop();
            }

            /// <summary>
            /// Dims both sign colours to 0.7 alpha and turns the animations off, but leaves the
            /// gauge objects active, so this gauge's Update still does work if it is called.
            /// </summary>
            public void End()
            {
                goalSignColorDefault.a = 0.7f;
                goalSignColorIn.a = 0.7f;

                goalSign.color = goalSignColorDefault;

                foreach (var a in animations)
                {
                    a.SetBool("enabled", false);
                }

                highlightButtonAnim.SetBool("enabled", false);
            }

            /// <summary>
            /// The fill drives one axis only: for Horizontal, gaugeHeight is the fill and
            /// gaugeWidth stays 0; for Vertical, it is the other way round. Sizes are multiples of
            /// the gauge rect's current size.
            /// </summary>
            protected void RefreshUISizesAndPoses()
            {
                float gaugeWidth = 0,
                      gaugeHeight = 0,
                      sizeDeltaWidth = 0,
                      sizeDeltaHeight = 0,
                      gaugeAnchorPointX = 0,
                      gaugeAnchorPointY = 0,
                      left = 0,
                      right = 0;

                if (gaugeType == GaugeType.Horizontal)
                    gaugeHeight = currentGaugeValue;
                else
                    gaugeWidth = currentGaugeValue;

                // SIZE DELTA
                {
                    sizeDeltaWidth = gaugeRect.rect.width * gaugeWidth;
                    sizeDeltaHeight = gaugeRect.rect.height * gaugeHeight;
                    gaugeRect.sizeDelta = new Vector2(sizeDeltaWidth, sizeDeltaHeight);
                }
                

                // POSITION
                {
                    // Both anchors are set to the same point, so the rect does not stretch and its
                    // size comes from sizeDelta alone. The point is the value minus 1 on the
                    // driven axis and -1 on the other; a Horizontal fill of 0.4 gives (-1, -0.6).
                    gaugeAnchorPointX = 0 - (1 - gaugeWidth);
                    gaugeAnchorPointY = 0 - (1 - gaugeHeight);

                    gaugeRect.anchorMin = new Vector2(gaugeAnchorPointX, gaugeAnchorPointY);
                    gaugeRect.anchorMax = new Vector2(gaugeAnchorPointX, gaugeAnchorPointY);
                }

                //GOALSIGN
                {                    
                    if (gaugeType == GaugeType.Horizontal)
                    {
                        // SIZE DELTA
                        {
                            // The goal band spans the position plus or minus half the width, in
                            // anchor space on the driven axis; a position of 0.5 and a width of
                            // 0.2 give 0.4 to 0.6.
                            left = currentGoalPos - (currentGoalWidth / 2.0f);
                            right = currentGoalPos + (currentGoalWidth / 2.0f);
                            gaugeHeight = right - left;
                        }
                        
                        //POSITION
                        {
                            goalSignRect.anchorMin = new Vector2(goalSignRect.anchorMin.x, left);
                            goalSignRect.anchorMax = new Vector2(goalSignRect.anchorMax.x, right);
                        }
                    }
                    else
                    {
                        // SIZE DELTA
                        {
                            left = currentGoalPos - (currentGoalWidth / 2.0f);
                            right = currentGoalPos + (currentGoalWidth / 2.0f);
                            gaugeWidth = right - left;
                        }
                        

                        // POSITION
                        {
                            goalSignRect.anchorMin = new Vector2(left, goalSignRect.anchorMin.y);
                            goalSignRect.anchorMax = new Vector2(right, goalSignRect.anchorMax.y);
                        }
                        
                    }


                    // SIZE
                    {
                        // The sign's sizeDelta is the gauge rect's current size times the band
                        // span on the driven axis; on the other axis the factor is still 0 from
                        // the fill step, so that component is 0.
                        sizeDeltaWidth = gaugeRect.rect.width * gaugeWidth;
                        sizeDeltaHeight = gaugeRect.rect.height * gaugeHeight;
                        goalSignRect.sizeDelta = new Vector2(sizeDeltaWidth, sizeDeltaHeight);
                    }
                    
                }
            }

            /// <summary>
            /// Fires the trigger on every animator, raises the fill, and picks the sound by
            /// IsInGoal at the moment of the press. It then redoes the layout so the press shows in
            /// the same frame.
            /// </summary>
            public void PushButton()
            {
                foreach(var a in animations)
                {
                    a.SetTrigger(CST_ANIM_TRIGGER);
                }

                highlightButtonAnim.SetTrigger(CST_ANIM_TRIGGER);

                if (gaugeType == GaugeType.Horizontal)
                {
                    currentGaugeValue = Mathf.Min(1, (currentGaugeValue + pushButtonPower));
                }
                else
                {
                    currentGaugeValue = Mathf.Min(1, (currentGaugeValue + pushButtonPower));
                }

                // Both sound methods restart soundSource 0.03 s into its current clip at the given
                // pitch, which is 0 here.
                if (IsInGoal)
                    PlayInGoalSound(0);
                else
                    PlaySound(0);

                RefreshUISizesAndPoses();
            }

            /// <summary>
            /// Returns 1 while the fill is inside or on the goal, and falls linearly to 0 as the
            /// distance outside grows to 1. For example, fill 0.9 with an end of 0.8 gives a
            /// distance of 0.1 and a result of 0.9. Inside the goal the distance is negative, and
            /// InverseLerp clamps the result to 1.
            /// </summary>
            protected float RatioDistanceFromGoal()
            {
                return Mathf.InverseLerp(1, 0, Mathf.Max(goalLimits.RangeStart - gauge.fillAmount, gauge.fillAmount - goalLimits.RangeEnd));
            }

            /// <summary>
            /// Mathf.PingPong bounces between 0 and the length. The first half lerps from start
            /// toward end, and the second half from end back toward start, so with length 1 the
            /// result stays between start and the midpoint. With limits 0.2 to 0.8: t 0.25 gives
            /// 0.35, t 0.5 gives 0.5, and t 0.75 gives 0.35 again. Lerp clamps t, so with longer
            /// lengths values above 1 hold at start.
            /// </summary>
            protected float PingPong(float _value, float _length)
            {
                if (UnityEngine.Mathf.PingPong(_value, _length) < 0.5f)
                    return UnityEngine.Mathf.Lerp(goalLimits.RangeStart, goalLimits.RangeEnd, UnityEngine.Mathf.PingPong(_value, _length));
                else
                    return UnityEngine.Mathf.Lerp(goalLimits.RangeEnd, goalLimits.RangeStart, UnityEngine.Mathf.PingPong(_value, _length));
            }
            #endregion

            // --------------------------------------------------------------------------------------------------------------
            #region Sound
            protected void PlaySound(float pitch)
            {
                // Starting 0.03 s in skips the first few milliseconds of the clip.
                soundSource.time = 0.03f;
                soundSource.pitch = pitch;
                soundSource.Play();
            }

            protected void PlayInGoalSound(float pitch)
            {
                soundSource.time = 0.03f;
                soundSource.pitch = pitch;
                soundSource.Play();
            }

            protected void StopSound()
            {
                soundSource.Stop();
            }

            protected void PlayFinalInGoalSound(float pitch)
            {
                loopSource.time = 0.03f;
                loopSource.pitch = 0.5f;
                loopSource.volume = 0.4f;
                loopSource.Play();

                StopLoop();
            }

            protected void PlayLoop()
            {
                // Passes loopSource, the loop clip and 1 to the AudioManager every frame while in
                // goal, and stops the press sound on soundSource.
                PrivaVo.Runtime.Singleton.AudioManager.Instance.PlayForDurationOrHalfDistance(loopSource, loop, 1);
                StopSound();
            }

            protected void StopLoop()
            {
                // The volume is zeroed as well as the source stopped.
                loopSource.Stop();
                loopSource.volume = 0;
            }
            #endregion

            // --------------------------------------------------------------------------------------------------------------
            #region Getter
            public AudioSource GetAudioSource() { return soundSource; }
            #endregion
        }


        #endregion

        // --------------------------------------------------------------------------------------------------------------
        #region Setup
        [Separator("Refs", true)]
        [SerializeField] protected GamepadTaskHelper gamepadTaskHelper;

        /// <summary>
        /// This only decides whether CheckGoalCondition drives the both-in-goal sound: when true,
        /// that sound block is skipped.
        /// </summary>
        [SerializeField, Tooltip("If true, the duration is the minigame duration.")] protected bool ignoreInGoalsCondition;

        /// <summary>
        /// A value is drawn on each ResetTask; success needs the all-in-goal time to exceed it.
        /// </summary>
        [SerializeField, MinMaxRange(0.5f, 10.0f), Tooltip("The duration to achieve the minigame")] protected MinMaxRange inGoalsDuration;

        [SerializeField] private GaugeSetup[] gauges;
        [Space(10)]
        [SerializeField] protected CounterableText counter;

        /// <summary>
        /// Plays bothInGoalSfx; ResetTask holds its pitch at 0 until CheckGoalCondition starts it
        /// at pitch 1.
        /// </summary>
        [SerializeField] protected AudioSource audio;
        [SerializeField] protected AudioClip bothInGoalSfx;

        [Separator("Achievements", true)]
        [SerializeField] private int achievementId;
        #endregion

        // --------------------------------------------------------------------------------------------------------------
        #region Private Variables
        protected float durationToStayInGoal;
        protected float durationStayedInGoal;

        /// <summary>The result the panel closes with.</summary>
        protected enum WinCondition
        {
            failure,
            success
        }

        /// <summary>Whether the gamepad helper navigates the panel.</summary>
        [SerializeField] private bool isControllerNavSet = true;

        /// <summary>The time left to finish; negative (-1) while there is no time limit.</summary>
        protected float timeToFinish = -1;

        /// <summary>Set once the panel's goal was achieved.</summary>
        protected bool alreadyDone;

        /// <summary>
        /// Update ticks gauges and checks the goal only while this awaiter's Task reports
        /// completed; ValidAchievement closes it with the success code.
        /// </summary>
        protected readonly PanelClosingAwaiter onClosingAwaiter = new PanelClosingAwaiter();

        /// <summary>
        /// ResetTask clears all subscribers, so handlers must be added after the panel is enabled.
        /// </summary>
        private Action onValidWin;
        public event Action OnValidWin
        {
            add { onValidWin += value; }
            remove { onValidWin -= value; }
        }
        #endregion

        // --------------------------------------------------------------------------------------------------------------
        #region Unity Methods	
        protected override void Awake()
        {
            // Disabling the component right after setup keeps Update from running until the panel
            // is enabled again and ResetTask turns it back on.
            base.Awake();
            this.enabled = false;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            ResetTask();

            // Stores this panel on the UIInputManager of the player reference that matches the
            // local player, so that player's input reaches PushButton; other players' references
            // are left as they are.
            foreach (var x in UIManager.Instance.UIData.APlayerReferences)
                if (x.Value != null && x.Value == Managers.PlayerManager.Instance.GetPlayer(NetworkManager.Instance.LocalPlayer.ActorNumber))
                    x.Value.UIInputManager.MultipleGauges_IO = this;

            gamepadTaskHelper.Init();
            SetControllerNav(isControllerNavSet);
        }

        protected void OnDisable()
        {
            // Clears the link only on the local player's reference, mirroring OnEnable.
            foreach (var x in UIManager.Instance.UIData.APlayerReferences)
                if (x.Value != null && x.Value == Managers.PlayerManager.Instance.GetPlayer(NetworkManager.Instance.LocalPlayer.ActorNumber))
                    x.Value.UIInputManager.MultipleGauges_IO = null;
        }

        protected void ResetTask()
        {
            // Drops any win subscribers from an earlier run before the new run starts.
            onValidWin = null;

            durationToStayInGoal = inGoalsDuration.Value;
            durationStayedInGoal = 0;

            this.enabled = true;

            // -1 means there is no time limit, which lets CheckGoalCondition drive the
            // both-in-goal sound.
            timeToFinish = -1;
            // Silences the both-in-goal source; CheckGoalCondition sets the pitch to 1 before it
            // plays.
            audio.pitch = 0;
            foreach (var x in gauges)
            {
                x.Enable();
            }
        }        

        protected virtual void Update()
        {
            if (!onClosingAwaiter.Task.IsCompleted)
                return;

            foreach (var x in gauges)
            {
                x.Update();
            }
            CheckGoalCondition();
        }
        #endregion

        // --------------------------------------------------------------------------------------------------------------
        #region Public Methods
        public void PushButton(int _gaugeIndex)
        {
            // The index is not checked here; an index outside gauges throws
            // IndexOutOfRangeException.
            gauges[_gaugeIndex].PushButton();
        }

        protected virtual void SetControllerNav(bool set)
        {
            gamepadTaskHelper.enabled = set;
        }
        #endregion

        // --------------------------------------------------------------------------------------------------------------
        #region Conditions checks
        protected void CheckGoalCondition()
        {
            // Gauges are checked in order, and the loop breaks at the first one outside its goal,
            // so after the loop this flag is true only when every gauge is in goal. With no gauges
            // it stays false and nothing happens.
            bool isInGoalFinal= false;

            for (int i = 0; i < gauges.Length; i++)
            {
                // True only while there is no time limit (timeToFinish negative, as ResetTask sets
                // it) and ignoreInGoalsCondition is off; only then is the sound driven.
                bool ignoreDuration = timeToFinish < 0 && !ignoreInGoalsCondition ;

                // Both branches reduce to the current gauge's IsInGoal.
                if(ignoreInGoalsCondition)
                {
                    if(gauges[i].IsInGoal)
                        isInGoalFinal = true;
                    else
                        isInGoalFinal = false;
                }
                else if(gauges[i].IsInGoal)
                    isInGoalFinal = true;
                else
                    isInGoalFinal = false;


                if(ignoreDuration)
                {
                    // With two gauges, where the first is in goal and the second is out, the sound
                    // is started for the first and stopped for the second in the same frame, so it
                    // only keeps playing while all gauges are in goal.
                    if (isInGoalFinal)
                    {
                        if (!audio.isPlaying)
                        {
                            audio.pitch = 1;
                            audio.clip = bothInGoalSfx;
                            audio.Play();
                        }
                    }
                    else
                    {
                        if(audio.isPlaying)
                        {
                            audio.Stop();
                        }
                    }                        
                }
                

                if (!isInGoalFinal)
                {
                    // Any gauge out of goal restarts the timer at 0, so the gauges must stay in
                    // goal without a break.
                    durationStayedInGoal = 0;
                    break;
                }
            }


            if (isInGoalFinal)
            {
                // The check is strictly greater and comes before this frame's time is added. With
                // a duration of 2 s at 60 fps, success comes on about the 122nd in-goal frame in a
                // row.
                if (durationStayedInGoal > durationToStayInGoal)
                {
                    foreach (var x in gauges)
                        x.End();

                    audio.Stop();
                    ValidAchievement();
                }
                else
                    durationStayedInGoal += Time.deltaTime;
            }
        }
        #endregion

        // --------------------------------------------------------------------------------------------------------------
        #region Analytics
        protected void ValidAchievement()
        {
            // Order: the panel is flagged done, the awaiter is closed with success (1), the
            // achievement is sent, subscribers are invoked, the component is disabled so Update
            // stops, and then the base CompleteTask runs.
            alreadyDone = true;
            onClosingAwaiter.Close((int)WinCondition.success);
            PrivaVo.Runtime.AnalyticsConnector.SendAchievementQuest(achievementId);
            onValidWin?.Invoke();
            this.enabled = false;
            CompleteTask();
        }
        #endregion
    }
}
