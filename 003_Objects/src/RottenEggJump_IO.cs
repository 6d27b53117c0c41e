/*
 * Runs a small arcade task in which a click or Space press makes the duck jump along a four-point
 * path while two balls are launched one after another along a three-point path. Update sends input
 * to Jump during play and to Restart once the duck has been hit, with isHit switching between
 * those modes. Jump and HitByBall both cancel the running player and ball coroutines before
 * acting, so only one jump and one ball sequence move at a time. HitByBall freezes the round and
 * schedules RestartGameAfterDelay, which either finishes the task through GameManager or resets
 * positions, colliders and animations.
 */
using Managers.GameManagers;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Prefabs.UI.Task_Panels.Arcade;
using Prefabs.UI.Task_Panels.Common;

public class RottenEggJump_IO : TaskPanel
{
    public Vector3 offset;

    [SerializeField] private GameObject duck;
    [SerializeField] private GameObject NestOverDuck;

    [SerializeField] private RectTransform duckRectT;
    [SerializeField] private RectTransform duckBody;

    [SerializeField] private GameObject duckHitEffect;
    [SerializeField] private GameObject[] balls;
    /// <summary>
    /// Jump uses elements 0 and 1 as the two waypoints and element 2 as the landing spot, which
    /// Restart also uses as the duck's resting position.
    /// </summary>
    [SerializeField] private Vector3[] duckPositions;
    /// <summary>
    /// Element 0 is where balls start, element 1 is the turning point and element 2 is the end;
    /// HitByBall parks every ball at element 2.
    /// </summary>
    [SerializeField] private Vector3[] ballPositions;

    [SerializeField] private Animator duckAnimator;
    [SerializeField] private Animator duckEffectAnimator;

    /// <summary>
    /// Element 0 is played on duckAnimator and element 1 on duckEffectAnimator when a round
    /// restarts.
    /// </summary>
    [SerializeField] private string[] animationClipName;

    /// <summary>
    /// Set by HitByBall and cleared by Restart; while it is true, input restarts the round instead
    /// of jumping, and further hits are ignored.
    /// </summary>
    private bool isHit;

    [SerializeField] private float DuckTravelDuration;

    [SerializeField] private float BallTravelDuration;

    [SerializeField] private float timeBetweenBalls;

    [SerializeField] private Collider2D duckCollider;
    [SerializeField] private Collider2D[] ballColliders;


    [SerializeField] private AnimatedPixelTransition animatedPixelTransition;

    [SerializeField] private FastSFXGroup sfx;

    private Coroutine playerCoroutine = null;

    private Coroutine ballsCoroutine = null;

    private Coroutine restartCoroutine = null;

    /// <summary>
    /// Holds the last t passed to Lerp4 for each object, so Lerp4 can tell on which frame a segment
    /// boundary is crossed.
    /// </summary>
    private readonly Dictionary<GameObject, float> lastLerp4T = new Dictionary<GameObject, float>();
    protected override void OnEnable()
    {
        sfx.PlaySFXLooped(cachedAudioSource, 0, true);
    }
    /// <summary>
    /// Disabling stops the movement coroutines and the looped sound, then starts the transition to
    /// "StartScene" unconditionally.
    /// </summary>
    private void OnDisable()
    {
        if (playerCoroutine != null)
        {
            StopCoroutine(playerCoroutine);
            playerCoroutine = null;
        }
        if (ballsCoroutine != null)
        {
            StopCoroutine(ballsCoroutine);
            ballsCoroutine = null;
        }


        sfx.StopSFXLooped(cachedAudioSource, 0);
        animatedPixelTransition.TransitionToScene("StartScene");
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space) || Input.GetMouseButtonDown(0))
        {
            if (isHit)
            {
                // A pending delayed restart is cancelled first so that Restart does not run a
                // second time when the delay expires.
                if (restartCoroutine != null)
                {
                    StopCoroutine(restartCoroutine);
                    restartCoroutine = null;
                }
                Restart();
                return;
            }

            Jump();
        }
    }

    private void Restart()
    {
        // When the level is already complete, this reports completion and deactivates, but it
        // still goes on to reset the round below.
        GameManager.Instance.IsPlaying = true;
        if (GameManager.Instance.CurrentGameState == GameState.LevelComplete)
        {
            GameManager.Instance.CompleteTask();
            Deactivate();
        }

        isHit = false;

        Debug.LogError($"balls.Length: {balls.Length}");
        // Every ball returns to its start point; the colliders re-enabled below were turned off by
        // HitByBall.
        for (var i = 0; i < balls.Length; ++i)
        {
            balls[i].transform.position = ballPositions[0];
        }

        duck.transform.position = duckPositions[2];

        duckCollider.enabled = true;
        // These fixed offsets put the duck's rect back, with its corners 36 units apart on both
        // axes.
        duckRectT.offsetMin = new Vector2(5, 80);
        duckRectT.offsetMax = new Vector2(41, 116);

        foreach (var col in ballColliders)
        {
            col.enabled = true;
        }

        duckAnimator.Play(animationClipName[0]);

        duckEffectAnimator.Play(animationClipName[1]);
    }

    public void Jump()
    {
        // Cancelling both coroutines first means a press during a jump restarts the jump from the
        // duck's current position and relaunches the balls from their start.
        if (ballsCoroutine != null)
        {
            StopCoroutine(ballsCoroutine);
            ballsCoroutine = null;
        }
        if (playerCoroutine != null)
        {
            StopCoroutine(playerCoroutine);
            playerCoroutine = null;
        }

        playerCoroutine = StartCoroutine(MovePlayer(duck, duck.transform.position, duckPositions[0], duckPositions[1],
                        duckPositions[2], DuckTravelDuration));

        ballsCoroutine = StartCoroutine(MoveBallsRoutine());
        sfx.PlaySFXRandom(cachedAudioSource, 1);
    }

    private void HitByBall()
    {
        // Hits are ignored when the game is not playing, when the level is complete, or when the
        // duck was already hit this round.
        if (!GameManager.Instance.IsPlaying || GameManager.Instance.CurrentGameState == GameState.LevelComplete)
        {
            return;
        }
        if (isHit)
        {
            return;
        }

        if (ballsCoroutine != null)
        {
            StopCoroutine(ballsCoroutine);
            ballsCoroutine = null;
        }
        if (playerCoroutine != null)
        {
            StopCoroutine(playerCoroutine);
            playerCoroutine = null;
        }


        isHit = true;

        foreach (var ball in balls)
        {

            ball.transform.position = ballPositions[2];
        }

        // Disabling every collider stops further hit detection until Restart turns them back on.
        duckCollider.enabled = false;

        foreach (var col in ballColliders)
        {
            col.enabled = false;
        }

        duckBody.gameObject.SetActive(false);
        duckHitEffect.gameObject.SetActive(true);

        // The handle is kept so that a press in Update can cancel the delayed restart and restart
        // at once.
        restartCoroutine = StartCoroutine(RestartGameAfterDelay(1.5f));
    }

    private IEnumerator RestartGameAfterDelay(float delay)
    {
        yield return new WaitForSeconds(delay);

        // Completion is checked after the delay, so a level finished while waiting ends the task
        // instead of starting a new round.
        if (GameManager.Instance.CurrentGameState == GameState.LevelComplete)
        {
            GameManager.Instance.CompleteTask();
            Deactivate();
            yield break;
        }
        Restart();
    }

    /// <summary>
    /// Maps normalized progress t onto three segments: 0 to 0.3 runs from start to midPosition1,
    /// 0.3 to 0.6 runs from midPosition1 to midPosition2, and above 0.6 runs to endPosition at a
    /// rate of 1/0.2. The end is therefore reached at t = 0.8 and held, because Vector3.Lerp
    /// clamps. For example, t = 0.45 gives segment progress 0.5, halfway between the midpoints, and
    /// t = 0.7 gives 0.5, halfway to the end.
    /// </summary>
    private Vector3 Lerp4(GameObject objToFlip, Vector3 startPosition, Vector3 midPosition1, Vector3 midPosition2, Vector3 endPosition, float t)
    {
        float prevT;
        // A missing entry, or a t smaller than the stored one, means a new pass has begun, so the
        // previous value is treated as 0.
        if (!lastLerp4T.TryGetValue(objToFlip, out prevT) || prevT > t)
        {
            prevT = 0f;
        }
        lastLerp4T[objToFlip] = t;

        if (t <= 0.3f)
        {
            t = t / 0.3f;
            return Vector3.Lerp(startPosition, midPosition1, t);
        }

        if (t > 0.3f && t <= 0.6f)
        {
            // The horizontal flip only happens on the frame whose t first passes 0.3, so
            // it fires at most once per pass through this boundary.
            if (prevT <= 0.3f)
            {
                objToFlip.transform.localScale = new Vector3(-objToFlip.transform.localScale.x, objToFlip.transform.localScale.y, objToFlip.transform.localScale.z);
            }
            GameObject targeObject;
            // The object named "egg" stretches NestOverDuck, and any other object stretches the
            // duck itself, with its height scale growing from 0.5 to 1.0 across this segment.
            targeObject = objToFlip.name == "egg" ? NestOverDuck : duck;

            t = (t - 0.3f) / 0.3f;

            targeObject.transform.localScale = new Vector3(targeObject.transform.localScale.x,
            Mathf.Lerp(0.5f, 1.0f, t), targeObject.transform.localScale.z);

            return Vector3.Lerp(midPosition1, midPosition2, t);
        }

        if (t > 0.6f)
        {
            // Flips back when leaving the middle segment, so an object that crosses both
            // boundaries ends with its original facing.
            if (prevT > 0.3f && prevT <= 0.6f)
            {
                objToFlip.transform.localScale = new Vector3(-objToFlip.transform.localScale.x, objToFlip.transform.localScale.y, objToFlip.transform.localScale.z);
            }
            t = (t - 0.6f) / 0.2f;

            Debug.LogError($"name: {objToFlip.name} t: {t}");

            // For the "egg" object, NestOverDuck's height shrinks from 1.0 to 0.6 over this
            // segment and reaches 0.6 at t = 0.8.
            if (objToFlip.name == "egg")
            {
                NestOverDuck.transform.localScale = new Vector3(NestOverDuck.transform.localScale.x, Mathf.Lerp(1.0f, 0.6f, t), NestOverDuck.transform.localScale.z);
            }


            return Vector3.Lerp(midPosition2, endPosition, t);
        }

        return endPosition;
    }

    /// <summary>
    /// Splits t at 0.5 between the two halves of the path; for example, t = 0.75 gives (0.75 − 0.5)
    /// / 0.5 = 0.5, halfway from midPosition to endPosition.
    /// </summary>
    private Vector3 Lerp3(GameObject objToFlip, Vector3 startPosition, Vector3 midPosition, Vector3 endPosition, float t)
    {
        if (t < 0.5f)
        {
            return Vector3.Lerp(startPosition, midPosition, t / 0.5f);
        }

        // The flip runs only on a frame where t is exactly 0.5.
        if (t == 0.5f)
        {
            objToFlip.transform.localScale = new Vector3(-objToFlip.transform.localScale.x, objToFlip.transform.localScale.y, objToFlip.transform.localScale.z);
        }
        if (t < 1.0f)
        {
            return Vector3.Lerp(midPosition, endPosition, (t - 0.5f) / 0.5f);
        }
        // Returned for t of 1 or more; the three-point MoveBall only calls this with t below 1.
        return new Vector3(9999, 9999, 9999);
    }

    private IEnumerator MoveBallsRoutine()
    {
        // Passing three positions selects the three-point MoveBall, which uses Lerp3. Each yield
        // on StartCoroutine waits for that ball to finish, so the second ball starts only after
        // the first arrives and timeBetweenBalls has passed.
        yield return StartCoroutine(MoveBall(balls[0], ballPositions[0], ballPositions[1], ballPositions[2],
                        BallTravelDuration));

        yield return new WaitForSeconds(timeBetweenBalls);

        yield return StartCoroutine(MoveBall(balls[1], ballPositions[0], ballPositions[1], ballPositions[2],
                        BallTravelDuration));
    }


    /// <summary>
    /// Moves the object along Lerp4 over duration seconds, then snaps it exactly to endPosition.
    /// </summary>
    private IEnumerator MoveBall(GameObject ball, Vector3 startPosition, Vector3 midPosition1, Vector3 midPosition2, Vector3 endPosition, float duration)
    {
        float elapsedTime = 0.0f;




        while (elapsedTime < duration)
        {
            ball.transform.position = Lerp4(ball, startPosition, midPosition1, midPosition2, endPosition, elapsedTime / duration);

            elapsedTime += Time.deltaTime;
            yield return null;
        }
        ball.transform.position = endPosition;

    }

    /// <summary>
    /// Unlike the four-point version, this one does not snap at the end, so the ball stays at its
    /// last interpolated position just short of endPosition.
    /// </summary>
    private IEnumerator MoveBall(GameObject ball, Vector3 startPosition, Vector3 midPosition, Vector3 endPosition, float duration)
    {
        float elapsedTime = 0.0f;


        while (elapsedTime < duration)
        {
            ball.transform.position = Lerp3(ball, startPosition, midPosition, endPosition, elapsedTime / duration);

            elapsedTime += Time.deltaTime;
            yield return null;
        }
    }


    /// <summary>
    /// Uses the same timing as the four-point MoveBall; its first Lerp4 call uses t = 0, which is
    /// below any stored progress from an earlier jump and so starts a fresh pass.
    /// </summary>
    private IEnumerator MovePlayer(GameObject player, Vector3 startPosition, Vector3 midPosition1, Vector3 midPosition2, Vector3 endPosition, float duration)
    {
        float elapsedTime = 0.0f;



        while (elapsedTime < duration)
        {
            player.transform.position = Lerp4(player, startPosition, midPosition1, midPosition2, endPosition, elapsedTime / duration);

            elapsedTime += Time.deltaTime;
            yield return null;
        }
        player.transform.position = endPosition;

    }

}
