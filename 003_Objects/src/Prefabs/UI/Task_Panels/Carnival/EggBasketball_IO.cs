/*
 * Runs an egg-throwing basketball mini-game inside a task panel. ThrowBall launches the ball
 * waiting under throwingBall with a single impulse, moves it into activeBalls and spawns a fresh
 * kinematic ball in its place, so a ball is always ready to throw. Each physics step, FixedUpdate
 * ages every flying ball and moves it between the layers in front of and behind the basket. It
 * counts a ball once when it touches the scoring collider and destroys it after it has been out
 * too long or has left the court. Reaching BALLS_TO_SCORE completes and closes the panel, and
 * gamepad events switch between stick aiming and pointer aiming.
 */
using System.Collections.Generic;
using Prefabs.UI.Task_Panels.Common;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels.Carnival
{
    public class EggBasketball_IO : TaskPanel, GamepadCursor.IGamepadCursor
    {
        /// <summary>
        /// Applied to every spawned ball; the first ball, found under throwingBall, keeps its own
        /// gravity setting.
        /// </summary>
        private const float BALL_GRAVITY_SCALE = 100f;
        /// <summary>
        /// Base impulse strength: stick throws use 1.75 times it, and pointer throws scale it by
        /// panel width against a 1920-wide layout.
        /// </summary>
        private const float BALL_THROW_FORCE_MULTIPLIER = 605f;
        private const float BALL_Y_DIRECTION_MULTIPLIER = 2f;
        /// <summary>
        /// Court limits in the local space of the ball's parent; a ball at or past either X limit,
        /// or at or below the Y limit, is removed.
        /// </summary>
        private const float BALL_BOUNDARY_X_POSITIVE = 728f;
        private const float BALL_BOUNDARY_X_NEGATIVE = -728f;
        private const float BALL_BOUNDARY_Y_NEGATIVE = -578f;
        /// <summary>
        /// Counted in FixedUpdate steps, not seconds.
        /// </summary>
        private const float BALL_MAX_TIME = 600f;
        /// <summary>
        /// Number of baskets needed to win; it is also shown after the slash in the score text.
        /// </summary>
        private const byte BALLS_TO_SCORE = 4;

        [Header("References")]
        [SerializeField] private RectTransform mainFrame;
        [SerializeField] private Canvas canvas;
        [SerializeField] private Image throwingBall;
        [SerializeField] private Transform frontOfBasketParent;
        [SerializeField] private Transform behindOfBasketParent;
        [SerializeField] private Rigidbody2D ballPrefab;
        [SerializeField] private Image backboard;
        [SerializeField] private Collider2D scoringCollider;
        [SerializeField] private TextMeshProUGUI scoreText;
        [SerializeField] private GamepadCursor gamepadCursor;
        
        [Separator("Sound", true)]
        [SerializeField] private AudioClip ballThrowSfx;
        [SerializeField] private AudioClip ballHitSfx;
        
        private bool isBallGrabbed;
        /// <summary>
        /// The ball waiting to be thrown; SpawnNewBall replaces it after each throw, so it is never
        /// inside activeBalls.
        /// </summary>
        private BasketBall currentBall;
        /// <summary>
        /// Balls in flight, oldest first; FixedUpdate checks them and RemoveBall destroys them.
        /// </summary>
        private List<BasketBall> activeBalls;
        private int score;
        /// <summary>
        /// Last left-stick vector; it keeps its value until the next stick event, and a zero vector
        /// means ThrowBall adds no stick aim.
        /// </summary>
        private Vector2 gamepadInputPosition;

        protected override void Awake()
        {
            base.Awake();

            isBallGrabbed = false;
            activeBalls = new List<BasketBall>();
            score = 0;
        }

        /// <summary>
        /// Subscriptions made here are undone in OnDisable, so the panel only reacts to the gamepad
        /// while it is active; the score text is refreshed on each enable because score is only
        /// reset in Awake.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            
            GamepadController.OnLeftStickInput += OnGamepadLeftStickUpdate;
            GamepadController.OnGamepadConnected += OnGamepadConnected;
            GamepadController.OnGamepadDisconnected += OnGamepadDisconnected;
            
            scoreText.SetText(score + "/" + BALLS_TO_SCORE);

            // Wraps the ball already placed under throwingBall; its collider is looked up on the
            // same object.
            currentBall = new BasketBall(throwingBall.GetComponentInChildren<Rigidbody2D>());

            // With a gamepad, the pointer-driven ball and the backboard are hidden and the stick
            // aims; otherwise the ball is centred at the throw origin and frozen until it is
            // thrown.
            if (GamepadController.IsGamepadConnected())
            {
                isBallGrabbed = true;

                backboard.gameObject.SetActive(false);
                throwingBall.gameObject.SetActive(false);

                gamepadCursor.DisableCursor();
            }
            else
            {
                isBallGrabbed = false;

                gamepadCursor.gameObject.SetActive(false);

                throwingBall.transform.localPosition = Vector3.zero;
                // Kinematic with its collider off, so the waiting ball neither falls nor hits
                // flying balls.
                currentBall.rigidbody.isKinematic = true;
                currentBall.collider.enabled = false;
            }
        }

        private void OnDisable()
        {
            GamepadController.OnLeftStickInput -= OnGamepadLeftStickUpdate;
            GamepadController.OnGamepadConnected -= OnGamepadConnected;
            GamepadController.OnGamepadDisconnected -= OnGamepadDisconnected;
        }

        private void FixedUpdate()
        {
            for (int i = 0; i < activeBalls.Count; i++)
            {
                bool moveToFront = false;
                bool ballOutOfBounds = false;

                // Increment ball timer. If ball is on the court for too long then remove it
                if (activeBalls[i].timer <= BALL_MAX_TIME)
                {
                    // timer stops one past BALL_MAX_TIME: a ball at 600 goes to 601, and on the
                    // next step it is flagged for removal, well below the ushort limit.
                    activeBalls[i].timer++;
                }
                else
                {
                    ballOutOfBounds = true;
                }

                // If the ball moves below the Y boundary then remove it
                if (activeBalls[i].rigidbody.transform.localPosition.y <= BALL_BOUNDARY_Y_NEGATIVE)
                {
                    ballOutOfBounds = true;
                }

                // If the ball moves beyond the X boundary then remove it
                if (activeBalls[i].rigidbody.transform.localPosition.x <= BALL_BOUNDARY_X_NEGATIVE || activeBalls[i].rigidbody.transform.localPosition.x >= BALL_BOUNDARY_X_POSITIVE)
                {
                    ballOutOfBounds = true;
                }

                // Move ball to the front so it can overlap the basket
                if (activeBalls[i].collider.bounds.Intersects(backboard.rectTransform.GetWorldRect()))
                {
                    moveToFront = true;
                }

                // Check if ball fell through the basket. If it did, increase the score
                if (!activeBalls[i].scored && activeBalls[i].collider.bounds.Intersects(scoringCollider.bounds))
                {
                    // scored is set before the score rises, so a ball that stays inside the
                    // scoring collider counts only once.
                    activeBalls[i].scored = true;
                    score++;
                    scoreText.SetText(score + " / " + BALLS_TO_SCORE);
                    SoundManager.PlaySound(ballHitSfx);

                    CheckForWin();
                }

                // The parent decides draw order: under frontOfBasketParent the ball is drawn over
                // the basket with its collider off, and back under behindOfBasketParent its
                // collider is on again; this runs for every ball on every step.
                if (moveToFront)
                {
                    activeBalls[i].collider.enabled = false;
                    activeBalls[i].rigidbody.transform.SetParent(frontOfBasketParent);
                }
                else
                {
                    activeBalls[i].collider.enabled = true;
                    activeBalls[i].rigidbody.transform.SetParent(behindOfBasketParent);
                }

                //If the ball is out of bounds then delete it
                if (ballOutOfBounds)
                {
                    // Runs after the reparenting, so a ball removed here was already moved this
                    // step.
                    RemoveBall(i);
                }
            }
        }

        /// <summary>
        /// Called right after each scored ball; the panel completes and the cursor is disabled once
        /// score reaches BALLS_TO_SCORE.
        /// </summary>
        private void CheckForWin()
        {
            if (score >= BALLS_TO_SCORE)
            {
                CompleteAndClose();
                gamepadCursor.DisableCursor();
            }
        }
        
        /// <summary>
        /// GrabBall and ReleaseBall only set isBallGrabbed, which OnEnable also sets to match the
        /// input mode.
        /// </summary>
        public void GrabBall()
        {
            isBallGrabbed = true;
        }

        public void ReleaseBall()
        {
            isBallGrabbed = false;
        }

        /// <summary>
        /// The ball is made dynamic with its collider on before the impulse, then it joins
        /// activeBalls and a replacement is spawned. With a stick vector the impulse is 605 × 1.75
        /// = 1058.75 along the stick direction. With no gamepad it points from the throw origin
        /// toward the ball's local position. With a gamepad but a centred stick no force is added,
        /// so the ball just drops.
        /// </summary>
        public void ThrowBall()
        {
            SoundManager.PlaySound(ballThrowSfx);
            
            currentBall.rigidbody.isKinematic = false;
            currentBall.collider.enabled = true;

            currentBall.rigidbody.velocity = Vector2.zero;

            if (gamepadInputPosition.magnitude > 0)
            {
                currentBall.rigidbody.AddForce(gamepadInputPosition.normalized * (BALL_THROW_FORCE_MULTIPLIER * 1.75f), ForceMode2D.Impulse);
            }
            else if (!GamepadController.IsGamepadConnected())
            {
                // Force scales with frame width: a 960-wide frame gives 605 × 960 / 1920 = 302.5.
                Vector2 direction = (throwingBall.rectTransform.localPosition * BALL_Y_DIRECTION_MULTIPLIER).normalized;
                currentBall.rigidbody.AddForce(direction * (BALL_THROW_FORCE_MULTIPLIER * mainFrame.rect.width / 1920), ForceMode2D.Impulse);
            }

            // The previously thrown ball gets its collider back on and its age reset to zero, so
            // it stays on the court for another full BALL_MAX_TIME.
            if (activeBalls.Count > 0)
            {
                BasketBall lastBall = activeBalls[activeBalls.Count - 1];

                lastBall.collider.enabled = true;
                lastBall.timer = 0;
            }

            activeBalls.Add(currentBall);

            SpawnNewBall();
        }

        private void SpawnNewBall()
        {
            // Created as a child of throwingBall, so it follows the throw origin until it is
            // thrown.
            Rigidbody2D newBall = Instantiate(ballPrefab, throwingBall.transform);
            newBall.gravityScale = BALL_GRAVITY_SCALE;

            currentBall = new BasketBall(newBall);

            currentBall.rigidbody.isKinematic = true;
            currentBall.collider.enabled = false;
        }

        /// <summary>
        /// Finds the ball by reference, unlike the index overload used by FixedUpdate.
        /// </summary>
        private void RemoveBall(BasketBall ball)
        {
            Destroy(ball.rigidbody.gameObject);
            activeBalls.Remove(ball);
        }

        /// <summary>
        /// Removal shifts every later ball down one index.
        /// </summary>
        private void RemoveBall(int ballIndex)
        {
            Destroy(activeBalls[ballIndex].rigidbody.gameObject);
            activeBalls.RemoveAt(ballIndex);
        }

        /// <summary>
        /// Same hiding as the gamepad branch of OnEnable, for a gamepad plugged in while the panel
        /// is open.
        /// </summary>
        public void OnGamepadConnected()
        {
            backboard.gameObject.SetActive(false);
            throwingBall.gameObject.SetActive(false);

            gamepadCursor.DisableCursor();
        }

        public void OnGamepadDisconnected(bool closingPanel)
        {
            backboard.gameObject.SetActive(true);
            throwingBall.gameObject.SetActive(true);
        }

        private void OnGamepadLeftStickUpdate(Vector2 vector)
        {
            gamepadInputPosition = vector;
        }

        /// <summary>
        /// Pairs a ball's Rigidbody2D and Collider2D with its age in physics steps and whether it
        /// has already scored.
        /// </summary>
        private class BasketBall
        {
            public Rigidbody2D rigidbody;
            public Collider2D collider;
            public ushort timer;
            public bool scored;

            public BasketBall(Rigidbody2D _rigidbody, Collider2D _collider)
            {
                rigidbody = _rigidbody;
                collider = _collider;
                timer = 0;
            }

            /// <summary>
            /// Expects the collider on the same GameObject as the rigidbody; GetComponent returns
            /// null otherwise.
            /// </summary>
            public BasketBall(Rigidbody2D _rigidbody)
            {
                rigidbody = _rigidbody;
                collider = _rigidbody.GetComponent<Collider2D>();
                timer = 0;
            }
        }
    }
}
