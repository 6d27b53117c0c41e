/*
 * Keeps a character cycling through randomly chosen animation clips for as long as it runs. Each
 * pick in PlayAnimation records the clip's name in currentStateName and starts C_PlayAnimation.
 * C_PlayAnimation waits for that clip's length and then calls PlayAnimation again, so the two
 * methods form an endless chain that OnEnable starts.
 */
using System.Collections;
using UnityEngine;

public class CarlHandler : MonoBehaviour
{
    #region Variables

    [SerializeField] private Animator animator = default;
    /// <summary>
    /// Both bounds are inclusive for the float Random.Range, and only the Reading case uses the
    /// value drawn from them.
    /// </summary>
    [SerializeField] private float idleMinTime = default;
    [SerializeField] private float idleMaxTime = default;

    private Coroutine stateCoroutine = default;
    private string currentStateName = default;

    /// <summary>
    /// Seconds waited after each clip before the next pick is made.
    /// </summary>
    private readonly float Blink_Time = 1.4f;
    private readonly float PageTurn_Time = 3.65f;
    private readonly float Rustle_Time = 6.5f;
    private readonly float Reading_Time = 10;
    private readonly float Flashlight_Time = 5;

    /// <summary>
    /// Hashed once per instance so each Play call skips a string lookup.
    /// </summary>
    private readonly int Idle = Animator.StringToHash("Idle");
    private readonly int Blink = Animator.StringToHash("Blink");
    private readonly int PageTurn = Animator.StringToHash("PageTurn");
    private readonly int Rustle = Animator.StringToHash("Rustle");
    private readonly int Reading = Animator.StringToHash("Reading");
    private readonly int Flashlight = Animator.StringToHash("Flashlight");

    #endregion

    #region Initialization

    private void OnEnable()
    {
        PlayAnimation();
    }

    #endregion

    #region Methods

    private void PlayAnimation()
    {
        animator.Play(Idle);

        // Integer Random.Range excludes its upper bound, so rand runs from 0 to 99: Blink 0–40
        // (41%), PageTurn 41–70 (30%), Rustle 71–78 (8%), Reading 79–89 (11%), Flashlight 90–99
        // (10%).
        var rand = Random.Range(0, 100);

        if (rand >= 0 && rand <= 40)
        {
            currentStateName = "Blink";
            animator.Play(Blink);
            StartCoroutine(C_PlayAnimation());
        }
        else if (rand > 40 && rand <= 70)
        {
            currentStateName = "PageTurn";
            animator.Play(PageTurn);
            StartCoroutine(C_PlayAnimation());
        }
        else if (rand > 70 && rand <= 78)
        {
            currentStateName = "Rustle";
            animator.Play(Rustle);
            StartCoroutine(C_PlayAnimation());
        }
        else if (rand > 78 && rand <= 89)
        {
            currentStateName = "Reading";
            animator.Play(Reading);
            StartCoroutine(C_PlayAnimation());
        }
        else if (rand > 89 && rand <= 100)
        {
            currentStateName = "Flashlight";
            animator.Play(Flashlight);
            StartCoroutine(C_PlayAnimation());
        }
    }

    private IEnumerator C_PlayAnimation()
    {
        var waitTime = Random.Range(idleMinTime, idleMaxTime);
        // Uses the name of the clip just picked in PlayAnimation. That name decides how long to wait.
        var state = currentStateName;

        switch (state)
        {
            case "Blink":
                yield return new WaitForSeconds(Blink_Time);
                break;
            case "PageTurn":
                yield return new WaitForSeconds(PageTurn_Time);
                break;
            case "Rustle":
                yield return new WaitForSeconds(Rustle_Time);
                break;
            case "Reading":
                // Reading lasts waitTime in total and ends with a blink. With waitTime 8 it reads
                // for 6.6 s, then blinks for 1.4 s.
                yield return new WaitForSeconds(waitTime - Blink_Time);
                animator.Play(Blink);
                yield return new WaitForSeconds(Blink_Time);
                break;
            case "Flashlight":
                yield return new WaitForSeconds(Flashlight_Time);
                break;
        }

        // Waits one frame before the next clip is picked.
        yield return null;
        PlayAnimation();

        yield return null;
    }

    #endregion
}
