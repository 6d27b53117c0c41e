/*
 * Runs a carnival dunk-tank mini-game panel. On enable it resets the ball, duck and bubbles, and
 * it picks a random wind strength and direction for the animated flag. FixedUpdate cycles the flag
 * frames and sweeps the crosshair. ThrowBall decides hit or miss at once and stores the verdict as
 * the sitting-board sprite. The throw coroutine reads that sprite when the flight ends and chains
 * into either a hit or a miss flight. A hit then starts the duck-tank coroutine, which resets the
 * tank and completes the task; OnDisable stops both coroutine chains.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utilities;

namespace Prefabs.UI.Task_Panels.Carnival
{
    public class DuckTank_IO : TaskPanel
    {
        private const byte NUMBER_OF_WIND_STRENGTHS = 3;
        private const float WIND_STRENGTH_WEAK_SCALE = 0.15f;
        private const float WIND_STRENGTH_MEDIUM_SCALE = 0.4f;
        private const float WIND_STRENGTH_STRONG_SCALE = 0.65f;
        private const float FLAG_LEFT_ROTATION = 10f;
        private const float FLAG_RIGHT_ROTATION = -FLAG_LEFT_ROTATION;
        /// <summary>
        /// FixedUpdate counts flagTimer up to this value and swaps the frame on the step after, so
        /// each flag frame shows for 11 fixed steps.
        /// </summary>
        private const byte FLAG_SPRITE_CHANGE_RATE = 10;
        /// <summary>
        /// The crosshair x is 166 + 330 * sin(...), so it stays between -164 and 496.
        /// </summary>
        private const float CROSSHAIR_X_OFFSET = 166f;
        private const float CROSSHAIR_SIN_SCALE = 330f;
        /// <summary>
        /// A throw counts as a hit only when the ball's local x lies in this closed range at throw
        /// time.
        /// </summary>
        private const float TARGET_POSITION_X_MIN = 132f;
        private const float TARGET_POSITION_X_MAX = 196f;
        /// <summary>
        /// These are flight bounds for local x. Outside them the throw ends as a miss; the hit
        /// flight stops at the max and the miss flight at the min.
        /// </summary>
        private const float HIT_OBJECT_RANGE_X_MAX = 309f;
        private const float HIT_OBJECT_RANGE_X_MIN = -470f;
        private const float BALL_REST_POSITION_Y = -405f;
        private const float BALL_STARTING_Y = -470f;
        /// <summary>
        /// Loops count these with byte counters and yield once each, so they are rendered frames
        /// and must stay at or below 255.
        /// </summary>
        private const int DUCK_FREE_FALL_FRAMES = 40;
        private const int DUCK_SPLASH_FALL_FRAMES = 40;
        private const int SPLASH_FRAMES = 8;
        /// <summary>
        /// The duck's z rotation is 8.5 * i degrees during the fall, and the tank duck turns -8.5
        /// degrees per frame.
        /// </summary>
        private const float DUCK_FALLING_SPEED = 8.5f;
        private const int TANK_DUCK_FADE_IN_FRAMES = 40;
        private const int TANK_DUCK_FADE_ROTATE_FRAMES = 20;

        [Header("Throwing References")]
        [SerializeField]
        private Image ball;
        [SerializeField]
        private Image flagSprite;
        [SerializeField]
        private Image crosshair;
        
        [Header("Throwing Values")]
        [SerializeField]
        private SerializableDictionary<WindStrength, SerializableArray<Sprite>> flagSprites;
        [SerializeField]
        private AnimationCurve throwingCurve;
        [SerializeField]
        private AnimationCurve fallingCurve;
        [SerializeField]
        private AnimationCurve hitCurve;

        [Header("Dunk Tank References")]
        [SerializeField]
        private Image sittingBoard;
        [SerializeField]
        private Image duck;
        [SerializeField]
        private Image splash;
        [SerializeField]
        private Bubble[] bubbles;
        [SerializeField]
        private Image duckInTank;

        [Header("Dunk Tank Values")]
        [SerializeField]
        private Sprite sittingBoardUp;
        [SerializeField]
        private Sprite sittingBoardDown;
        [SerializeField]
        private Sprite duckSitting;
        [SerializeField]
        private Sprite duckFalling;
        [SerializeField]
        private Sprite[] splashSprites;
        [SerializeField]
        private Sprite[] bubbleSprites;

        [SerializeField, Separator("Sound", true)]
        private AudioClip ballThrowSfx;
        [SerializeField]
        private AudioClip[] ballHitSfxs;
        [SerializeField]
        private AudioClip duckSplashSfx;

        private WindDirection windDirection;
        private WindStrength windStrength;
        private byte flagTimer;
        /// <summary>
        /// Shared by the flag animation and EvaluateHit, where the distance from 3 scales the wind
        /// push.
        /// </summary>
        private byte flagSpriteIndex;
        /// <summary>
        /// Multiplied by 0.1 and added to the ball's world position each frame of every flight.
        /// Wind adds to its x at the moment of the throw.
        /// </summary>
        private Vector3 ballVelocity;
        private float ballScale;

        private readonly Vector2 duckLocalStartingPosition;
        private readonly Vector2 duckInTankLocalStartingPosition;
        private Quaternion duckStartingRotation;
        private Quaternion duckInTankStartingRotation;

        /// <summary>
        /// While this is non-null, ThrowBall does nothing. The handle is handed from the throw
        /// flight to the hit or miss flight.
        /// </summary>
        private Coroutine ballCoroutine;
        private Coroutine duckTankCoroutine;

        /// <summary>
        /// Left = 0 and Right = 1 are used numerically: EvaluateHit turns them into signs -1 and
        /// +1, and they match Random.Range(0, 2).
        /// </summary>
        enum WindDirection
        {
            Left,
            Right
        }

        /// <summary>
        /// Declaration order matches the values 0, 1 and 2 drawn in SetWindStrengthAndDirection.
        /// </summary>
        enum WindStrength
        {
            Weak,
            Medium,
            Strong
        }

        /// <summary>
        /// index is the bubble's current frame in bubbleSprites; UpdateBubbles advances it up to 7.
        /// </summary>
        [Serializable]
        class Bubble
        {
            public Image image;
            public byte index;
        }

        /// <summary>
        /// Captures the rotations from the layout before any animation changes them, so
        /// ResetDuckTank can restore them.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            duckStartingRotation = duck.rectTransform.localRotation;
            duckInTankStartingRotation = duckInTank.rectTransform.localRotation;
        }

        protected override void OnEnable()
        {
            // Set before base.OnEnable, so it is already in place during that call.
            taskType = TaskManager.Carnival.TaskType.Dunktank_IO;
            
            base.OnEnable();

            // Only y is reset here; the ball's x keeps whatever earlier flights left.
            ball.rectTransform.SetLocalPositionY(BALL_STARTING_Y);
            
            SetWindStrengthAndDirection();
            
            sittingBoard.sprite = sittingBoardUp;
            duck.rectTransform.anchoredPosition = duckLocalStartingPosition;
            duck.sprite = duckSitting;

            duckInTank.sprite = duckFalling;
            duckInTank.color = Color.clear;
            duckInTank.rectTransform.anchoredPosition = duckInTankLocalStartingPosition;

            splash.sprite = splashSprites[0];
            
            SetUpBubbles();
            
            // Any running coroutines were stopped by OnDisable, so the handles can be cleared
            // without stopping anything.
            ballCoroutine = null;
            duckTankCoroutine = null;

            // Straight up, with no x, until EvaluateHit adds the wind.
            ballVelocity = new Vector3(0f, 15f, 0f);
        }

        private void OnDisable()
        {
            RemoveBallCoroutine();
            RemoveDuckTankCoroutine();
            RemoveBubbles();
        }

        void FixedUpdate()
        {
            if (flagTimer >= FLAG_SPRITE_CHANGE_RATE)
            {
                UpdateFlagSprite();
            }
            else
            {
                ++flagTimer;
            }

            // asin(sin(t)) is a triangle wave in [-π/2, π/2], so angle spans ±4π and the sine runs
            // several cycles per swing. For example, at t = 0 the angle is 0 and x = 166.
            float angle = (float)(8.0 * Math.Asin(Math.Sin(Time.time)));
            
            crosshair.rectTransform.SetLocalPositionX(CROSSHAIR_X_OFFSET + CROSSHAIR_SIN_SCALE * (float)Math.Sin(angle));
        }

        private void SetWindStrengthAndDirection()
        {
            Sprite newSprite;
            float flagRotation;

            // The int overload excludes the max, giving 0, 1 or 2.
            switch (UnityEngine.Random.Range(0, NUMBER_OF_WIND_STRENGTHS))
            {
                case (int)WindStrength.Medium:
                    // Keeps the current flagSpriteIndex, so the animation frame carries over into
                    // the new strength's array.
                    newSprite = flagSprites[WindStrength.Medium].values[flagSpriteIndex];
                    windStrength = WindStrength.Medium;
                    break;
                case (int)WindStrength.Strong:
                    newSprite = flagSprites[WindStrength.Strong].values[flagSpriteIndex];
                    windStrength = WindStrength.Strong;
                    break;
                default:
                    newSprite = flagSprites[WindStrength.Weak].values[flagSpriteIndex];
                    windStrength = WindStrength.Weak;
                    break;
            }

            switch (UnityEngine.Random.Range(0, 2))
            {
                case (int)WindDirection.Right:
                    windDirection = WindDirection.Right;
                    flagRotation = FLAG_RIGHT_ROTATION;
                    break;
                default:
                    windDirection = WindDirection.Left;
                    flagRotation = FLAG_LEFT_ROTATION;
                    break;
            }

            flagSprite.sprite = newSprite;
            flagSprite.rectTransform.localRotation = Quaternion.Euler(0f, 0f, flagRotation);
        }

        private void UpdateFlagSprite()
        {
            flagTimer = 0;

            // Wraps to frame 0 after the last frame of the current strength's array.
            if (flagSpriteIndex >= flagSprites[windStrength].values.Length - 1)
            {
                flagSpriteIndex = 0;
            }
            else
            {
                ++flagSpriteIndex;
            }

            flagSprite.sprite = flagSprites[windStrength].values[flagSpriteIndex];
        }

        public void ThrowBall()
        {
            // A throw is ignored while any ball flight is running.
            if(ballCoroutine == null)
            {
                // StartCoroutine runs the flight up to its first yield right away. The ball
                // therefore takes one step before EvaluateHit adds wind, and later steps use the
                // wind-adjusted velocity.
                ballCoroutine = StartCoroutine(C_ThrowAnimation());
                EvaluateHit();
                
                AudioManager.PlaySound(ballThrowSfx);
                // The hit sound is picked at random (index 0 to Length - 1) and plays on every
                // throw, whether it hits or misses.
                AudioManager.PlaySound(ballHitSfxs[UnityEngine.Random.Range(0, ballHitSfxs.Length)]);
            }
        }

        /// <summary>
        /// Adds the wind push to the ball velocity, then decides hit or miss from the ball's
        /// position. The result is recorded only through the sitting-board sprite.
        /// </summary>
        private void EvaluateHit()
        {
            switch (windStrength)
            {
                case WindStrength.Weak:
                    // The shift is largest when flagSpriteIndex is 3 and shrinks by one per index
                    // step away from it; for Weak at index 3 that is 4 * (Left 0 * 2 - 1) = -4, or
                    // 4 * (Right 1 * 2 - 1) = 4. Left lowers the x velocity and Right raises it.
                    ballVelocity += new Vector3((4 - Math.Abs(flagSpriteIndex - 3)) * ((int)windDirection * 2 - 1), 0f, 0f);
                    break;
                case WindStrength.Medium:
                    ballVelocity += new Vector3((6 - Math.Abs(flagSpriteIndex - 3)) * ((int)windDirection * 2 - 1), 0f, 0f);
                    break;
                // For Strong at index 0, the push is (8 - 3) * sign = ±5; at index 3 it is ±8.
                default:
                    ballVelocity += new Vector3((8 - Math.Abs(flagSpriteIndex - 3)) * ((int)windDirection * 2 - 1), 0f, 0f);
                    break;
            }

            // The test reads the ball's local x as it stands now, not where the wind will carry
            // it.
            if(ball.rectTransform.localPosition.x >= TARGET_POSITION_X_MIN && ball.rectTransform.localPosition.x <= TARGET_POSITION_X_MAX)
            {
                // On a hit, the board lines up with the ball's x.
                sittingBoard.rectTransform.SetLocalPositionX(ball.rectTransform.localPosition.x);

                HitObject();
            }
            else
            {
                MissTarget();
            }
        }

        /// <summary>
        /// The board sprite doubles as the hit flag that C_ThrowAnimation reads when the ball comes
        /// to rest.
        /// </summary>
        private void HitObject()
        {
            sittingBoard.sprite = sittingBoardDown;
        }

        private void MissTarget()
        {
            sittingBoard.sprite = sittingBoardUp;
        }

        private IEnumerator C_ThrowAnimation()
        {
            // Runs about 200 frames as i falls from 1 to -1, driving the hit curve.
            for (float i = 1f; i >= -1f; i -= 0.01f)
            {
                if(ball.rectTransform.localPosition.x <= HIT_OBJECT_RANGE_X_MIN || ball.rectTransform.localPosition.x >= HIT_OBJECT_RANGE_X_MAX)
                {
                    // Setting i to -1 lets the decrement end the loop without yielding, so control
                    // falls through to the miss flight.
                    i = -1f;
                    continue;
                }

                // Movement is in world space, while the bounds and rest height are tested in local
                // coordinates.
                ball.rectTransform.position += (ballVelocity * 0.1f);
                ball.rectTransform.localScale = new Vector3(ballScale * hitCurve.Evaluate(i), ballScale * hitCurve.Evaluate(i), 1f);

                // Reaching the rest height ends the flight: y is clamped there and the follow-up
                // coroutine is chosen from the verdict EvaluateHit left on the sitting board.
                if (ball.rectTransform.localPosition.y >= BALL_REST_POSITION_Y)
                {
                    ball.rectTransform.localPosition = new Vector3(ball.rectTransform.localPosition.x, BALL_REST_POSITION_Y, 0f);
                    ball.rectTransform.localScale = Vector3.one;

                    if(sittingBoard.sprite == sittingBoardDown)
                    {
                        // Reassigning the handle keeps ThrowBall blocked while the follow-up
                        // flight runs.
                        ballCoroutine = StartCoroutine(C_HitAnimation());
                    }
                    else
                    {
                        ballCoroutine = StartCoroutine(C_MissAnimation());
                    }

                    yield break;
                }

                yield return null;
            }

            // The ball used up the loop without reaching the rest height, so this counts as a
            // miss.
            ballCoroutine = StartCoroutine(C_MissAnimation());
        }

        /// <summary>
        /// Carries the ball onward after a hit, shrinking it by the falling curve, then resets the
        /// ball and wind and starts the duck dunk.
        /// </summary>
        private IEnumerator C_HitAnimation()
        {
            for (float i = 1f; i >= -1; i -= 0.01f)
            {
                ball.rectTransform.position += (ballVelocity * 0.1f);
                ball.rectTransform.localScale = new Vector3(fallingCurve.Evaluate(i), fallingCurve.Evaluate(i), 1f);

                if (ball.rectTransform.localPosition.x >= HIT_OBJECT_RANGE_X_MAX)
                {
                    // The loop ends after this frame's yield, once the ball passes the right
                    // bound.
                    i = -1f;
                }

                yield return null;
            }

            ball.rectTransform.localPosition = new Vector3(ball.rectTransform.localPosition.x, BALL_STARTING_Y);
            ball.rectTransform.localScale = Vector3.one;
            ball.rectTransform.localPosition = new Vector3(ball.rectTransform.localPosition.x, BALL_STARTING_Y, 0f);
            SetWindStrengthAndDirection();
            // Cleared before the duck animation starts, so a new throw can begin while the duck
            // falls.
            ballCoroutine = null;
            ballVelocity = new Vector3(0f, 15f, 0f);
            // 1 / 5 is integer division and equals 0, so this is Range(-1, 1), which returns -1 or
            // 0. Since x was just set to 0, the product stays 0.
            ballVelocity.x *= UnityEngine.Random.Range(-1 - 1 / 5, 1 + 1 / 5);
            
            duckTankCoroutine = StartCoroutine(C_DuckTankAnimation());
        }

        /// <summary>
        /// Same as the hit flight, except it stops at the left bound and starts no duck animation.
        /// </summary>
        private IEnumerator C_MissAnimation()
        {
            for (float i = 1f; i >= -1; i -= 0.01f)
            {
                ball.rectTransform.position += (ballVelocity * 0.1f);
                ball.rectTransform.localScale = new Vector3(fallingCurve.Evaluate(i), fallingCurve.Evaluate(i), 1f);

                if (ball.rectTransform.localPosition.x <= HIT_OBJECT_RANGE_X_MIN)
                {
                    i = -1f;
                }

                yield return null;
            }

            ball.rectTransform.localPosition = new Vector3(ball.rectTransform.localPosition.x, BALL_STARTING_Y);
            ball.rectTransform.localScale = Vector3.one;
            ball.rectTransform.localPosition = new Vector3(ball.rectTransform.localPosition.x, BALL_STARTING_Y, 0f);
            SetWindStrengthAndDirection();
            ballCoroutine = null;
            ballVelocity = new Vector3(0f, 15f, 0f);
            ballVelocity.x *= UnityEngine.Random.Range(-1 - 1 / 5, 1 + 1 / 5);
        }

        private void RemoveBallCoroutine()
        {
            if(ballCoroutine != null)
            {
                StopCoroutine(ballCoroutine);
                ballCoroutine = null;
            }
        }

        /// <summary>
        /// Plays the dunk in stages: a splash, a short pause, the duck dropping and spinning, then
        /// the tank duck turning in. A second splash and a fade of the layout images follow, and
        /// then the tank resets.
        /// </summary>
        private IEnumerator C_DuckTankAnimation()
        {
            for(byte i = 0; i < SPLASH_FRAMES; ++i)
            {
                splash.sprite = splashSprites[i];
                yield return null;
            }

            splash.sprite = null;
            
            // Reparenting detaches the duck from the sitting board, so it falls independently;
            // ResetDuckTank puts it back.
            duck.rectTransform.SetParent(duckInTank.transform.parent);
            duck.rectTransform.localEulerAngles = new Vector3(0f, 1f);

            AudioManager.PlaySound(duckSplashSfx);

            for(byte i = 0; i < DUCK_FREE_FALL_FRAMES; ++i)
            {
                yield return null;
            }

            for(byte i = 0; i < DUCK_SPLASH_FALL_FRAMES; ++i)
            {
                // Drops 24 world units per frame, 960 in all over the 40 frames.
                duck.rectTransform.position = duck.rectTransform.position - new Vector3(0f, 24f, 0f);
                duck.rectTransform.localRotation = Quaternion.Euler(0f, 0f, DUCK_FALLING_SPEED * i);

                // This fires once, at i = 20, and shows splashSprites[20 / 4], which is frame 5.
                if(i == (byte)(DUCK_SPLASH_FALL_FRAMES / 2))
                {
                    splash.sprite = splashSprites[i / 4];
                }
                
                yield return null;
            }
            
            splash.sprite = splashSprites[2];

            duckInTank.color = Color.white;

            // Only the first 20 frames rotate, giving 20 * -8.5 = -170 degrees. Every frame also
            // sinks 0.01 units.
            for (byte i = 0; i < TANK_DUCK_FADE_IN_FRAMES; ++i)
            {
                if(i < TANK_DUCK_FADE_ROTATE_FRAMES)
                {
                    duckInTank.rectTransform.localRotation = duckInTank.rectTransform.localRotation * Quaternion.AngleAxis(-DUCK_FALLING_SPEED, Vector3.forward);
                }

                duckInTank.rectTransform.position = duckInTank.rectTransform.position - new Vector3(0f, 0.01f, 0f);

                yield return null;
            }

            for (byte i = 1; i < SPLASH_FRAMES; ++i)
            {
                // For i = 1 to 7 this shows frames 2, 3, 3, 4, 4, 5, 5.
                splash.sprite = splashSprites[2 + (i / 2)];
                yield return null;
            }

            splash.sprite = null;

            for(byte i = 0; i < TANK_DUCK_FADE_IN_FRAMES; ++i)
            {
                yield return null;
            }

            // Requires a HorizontalLayoutGroup on duckInTank. GetComponentsInChildren also returns
            // that object's own Image.
            foreach(Image i in duckInTank.gameObject.GetComponent<HorizontalLayoutGroup>().GetComponentsInChildren<Image>())
            {
                i.color = Color.white;
            }
            
            for(byte i = 0; i < TANK_DUCK_FADE_IN_FRAMES; ++i)
            {
                foreach(Image j in duckInTank.gameObject.GetComponent<HorizontalLayoutGroup>().GetComponentsInChildren<Image>())
                {
                    // Alpha falls by 0.01 per frame, from 1 to 0.6 after 40 frames.
                    j.color -= new Color(0f, 0f, 0f, 0.01f);
                }

                yield return null;
            }

            ResetDuckTank();
            // The duck dunked and back on its board: the task is done.
            CompleteTask();
        }

        private void RemoveDuckTankCoroutine()
        {
            if (duckTankCoroutine != null)
            {
                StopCoroutine(duckTankCoroutine);
                duckTankCoroutine = null;
            }
        }

        /// <summary>
        /// Returns the duck, tank duck and board to their starting state, using the rotations
        /// captured in Awake.
        /// </summary>
        private void ResetDuckTank()
        {
            duckInTank.sprite = duckFalling;
            duckInTank.color = Color.clear;
            duckInTank.rectTransform.anchoredPosition = duckInTankLocalStartingPosition;
            duckInTank.rectTransform.localRotation = duckInTankStartingRotation;

            duck.sprite = duckSitting;
            // Reattaches the duck to the board it was detached from during the dunk.
            duck.rectTransform.SetParent(sittingBoard.transform);
            duck.rectTransform.localRotation = duckStartingRotation;
            duck.rectTransform.anchoredPosition = duckLocalStartingPosition;

            sittingBoard.sprite = sittingBoardUp;
        }

        private void SetUpBubbles()
        {
            // Puts every bubble on frame 0 so UpdateBubbles starts each one from the beginning.
            for(byte i = 0; i < bubbles.Length; ++i)
            {
                bubbles[i].image.sprite = bubbleSprites[0];
                bubbles[i].index = 0;
            }
        }

        private void UpdateBubbles()
        {
            for (byte i = 0; i < bubbles.Length; ++i)
            {
                // After frame 7 the bubble is hidden instead of advanced, so bubbleSprites needs
                // at least 8 entries.
                if (bubbles[i].index >= 7)
                {
                    bubbles[i].image.sprite = null;
                    continue;
                }

                ++bubbles[i].index;
                bubbles[i].image.sprite = bubbleSprites[bubbles[i].index];
            }
        }

        /// <summary>
        /// Hides every bubble; OnDisable calls this.
        /// </summary>
        private void RemoveBubbles()
        {
            for (byte i = 0; i < bubbles.Length; ++i)
            {
                bubbles[i].image.sprite = null;
            }
        }
        
        private void OnGamepadDisconnect()
        {
            
        }

        private void OnGamepadConnected()
        {
            
        }
    }
}
