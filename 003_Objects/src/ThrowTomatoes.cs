/*
 * Runs a panel where the player aims a crosshair and fires tomatoes at a target. After a 0.75 s
 * start delay, Update moves the crosshair with the gamepad cursor or the mouse. While SetOnButton
 * reports a held button, Update fires once the hold passes 1.5 s. FireTomato launches a single
 * reused tomato body toward the target, and OnTriggerEnter2D scores each contact as a hit or a
 * miss, showing a splat and moving a duck eye on hits. The round ends on the sixth miss, which
 * counts as a win if any tomato hit.
 */
using System.Collections;
using System.Collections.Generic;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;

public class ThrowTomatoes : TaskPanel
{
    [SerializeField] private GameObject crosshair;
    [SerializeField] private RectTransform mainFrame;
    [SerializeField] private GamepadCursor gamepadCursor;
    [SerializeField] private Transform target;
    [SerializeField] private Rigidbody2D tomato;
    [SerializeField] private Image[] tomatoSplats;
    /// <summary>
    /// Wraps to 0 at the array length, so the splats are reused in order.
    /// </summary>
    private int currentTomatoSplat;

    /// <summary>
    /// MoveDuckEyes indexes this up to 5, so it needs six entries there; hits pick from the last
    /// two.
    /// </summary>
    [SerializeField] private RectTransform[] duckEyes;

    [Header("Sound")]
    [SerializeField] private AudioSource soundSource;
    [SerializeField] [MinMaxRangeAttribute(0.5f, 1.5f)] private MinMaxRange randomSfxPitch;
    [SerializeField] private AudioClip[] sfxList;


    private float crosshairTime;
    private Canvas canvas;

    private bool onButton;

    /// <summary>
    /// Counts up to 0.75 s; until then, no aiming or firing happens.
    /// </summary>
    private float cooldownTimer;
    private bool crosshairOnTarget;

    private int tomatoesHit;
    private int tomatoesMissed;

    protected override void OnEnable()
    {
        base.OnEnable();
    }

    private void OnDisable()
    {
        StopAllCoroutines();
    }

    private void Update()
    {
        if (cooldownTimer >= 0.75f)
        {
            if (InputProcessor.CurrentMode == InputProcessor.InputMode.Gamepad)
            {
                // A trigger preference above 10 makes the crosshair follow the gamepad cursor;
                // otherwise it sits at the main frame's rect position.
                if (GamepadCursor.StaticTriggerOrbPreference > 10f)
                    crosshair.transform.position = new Vector3(gamepadCursor.transform.position.x, gamepadCursor.transform.position.y, 0f);
                else
                    crosshair.transform.position = new Vector3(mainFrame.rect.position.x, mainFrame.rect.position.y, 0f);
            }
            else
            {
                if(canvas == null)
                    canvas = GetComponentInParent<Canvas>(true);

                if (canvas != null)
                {
                    Vector2 movePos;

                    // The mouse screen point is mapped into canvas local space and back to world
                    // space, so the crosshair sits under the cursor for the canvas camera.
                    RectTransformUtility.ScreenPointToLocalPointInRectangle(
                       canvas.transform as RectTransform,
                       Input.mousePosition, canvas.worldCamera,
                       out movePos);

                    Vector3 pos = canvas.transform.TransformPoint(movePos);
                    crosshair.transform.position = pos;
                }
            }

            // Holding on a button for over 1.5 seconds fires a tomato.
            if (crosshairTime > 1.5f)
            {
                FireTomato();

                crosshairTime = 0f;
                AudioManager.Instance.PlaySound(1);
            }

            // The fire check runs before this frame's time is added, so a shot fires on the frame
            // after the hold passes 1.5 s.
            if (onButton)
                crosshairTime += Time.deltaTime;
            else
                crosshairTime = 0f;
        }
        else
            cooldownTimer += Time.deltaTime;
    }

    private void FireTomato()
    {
        target.gameObject.SetActive(true);
        Vector3 target_Pos = Camera.main.WorldToScreenPoint(target.position);

        float yValue;

        // When the mouse is away from UI buttons, the height comes from the mouse; otherwise it
        // comes from the crosshair.
        if (InputProcessor.CurrentMode == InputProcessor.InputMode.MouseKeyboard && !MouseController_IO.OnUIButton)
            yValue = Input.mousePosition.y;
        else
            yValue = crosshair.transform.position.y;

        // Angle in degrees from the crosshair to the target; e.g. a target 100 right and 100 above
        // gives 45, so the tomato's z rotation becomes -135.
        float fireAngle = Mathf.Atan2(target_Pos.y - yValue, target_Pos.x - crosshair.transform.position.x) * Mathf.Rad2Deg;
        tomato.transform.position = new Vector3(5.24f, -2.09f, 0f);
        tomato.transform.localScale = Vector3.one * 0.7f;
        tomato.transform.rotation = Quaternion.Euler(0f, 180f, fireAngle - 180f);
        tomato.gameObject.SetActive(true);

        PlaySound();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Contacts are ignored while the tomato is inactive, and the tomato is deactivated at the
        // end, so each shot scores at most once.
        if (tomato.gameObject.activeSelf)
        {
            if (collision.tag == "Target")
            {
                tomatoesHit++;
                target.gameObject.SetActive(false);
                StopCoroutine("MoveEye");
                // The integer Random.Range excludes its maximum, so one of the last two eyes moves
                // to a random x in -200..160 and y in 150..250.
                StartCoroutine(MoveEye(UnityEngine.Random.Range(duckEyes.Length - 2, duckEyes.Length), UnityEngine.Random.Range(-200f, 160f), UnityEngine.Random.Range(150f, 250f)));

                if (currentTomatoSplat >= tomatoSplats.Length)
                    currentTomatoSplat = 0;

                RectTransform tomSplatRect = tomatoSplats[currentTomatoSplat].rectTransform;

                // Integer ranges give x in -80..79, y in -200..149 and rotation in 0..358 degrees.
                tomSplatRect.localPosition = new Vector3(UnityEngine.Random.Range(-80, 80), UnityEngine.Random.Range(-200, 150), tomSplatRect.localPosition.z);
                tomSplatRect.localRotation = Quaternion.Euler(0f, 0f, UnityEngine.Random.Range(0, 359));
                tomatoSplats[currentTomatoSplat].color = new Color(1, 1, 1, 1);

                StopCoroutine("FadeOut");
                StartCoroutine("FadeOut", tomatoSplats[currentTomatoSplat]);

                currentTomatoSplat++;
                Task.TaskAudioManager.PlayTaskSound_VO(1);
            }
            else
                tomatoesMissed++;

            // On the sixth miss, timers are held; the task completes as a win if at least one
            // tomato hit, otherwise the state is set to losing.
            if (tomatoesMissed == 6)
            {
                HUD_IO.Instance.PreventTimers(true);

                if (tomatoesHit >= 1)
                {
                    CompleteTask();
                    TimerProgress_IO.State = TimerProgress_IO.ETimerProgressState.Winning;
                }
                else
                    TimerProgress_IO.State = TimerProgress_IO.ETimerProgressState.Losing;
            }

            tomato.gameObject.SetActive(false);
        }
    }

    public void SetOnButton(bool active)
    {
        onButton = active;
    }

    /// <summary>
    /// After 10 s, fades the splat over 0.25 s while growing it 25 units per second; at timer 0.25
    /// the alpha reaches 1 - 1 = 0 and the loop ends.
    /// </summary>
    private IEnumerator FadeOut(Image tomatoSplat)
    {
        yield return new WaitForSeconds(10f);

        float timer = 0f;

        while (tomatoSplat.color.a > 0f)
        {
            tomatoSplat.color = new Color(1f, 1f, 1f, 1f - timer/0.25f);
            tomatoSplat.rectTransform.sizeDelta += new Vector2(25f, 25f) * Time.deltaTime;
            timer += Time.deltaTime;
            yield return null;
        }
    }

    private void PlaySound()
    {
        soundSource.clip = sfxList[UnityEngine.Random.Range(0, sfxList.Length)];
        soundSource.pitch = Random.Range(randomSfxPitch.min, randomSfxPitch.max);
        soundSource.Play();
    }

    /// <summary>
    /// Eyes 0 and 1 move after one hit or four misses, and eyes 3 and 5 after two hits or five
    /// misses.
    /// </summary>
    private void MoveDuckEyes()
    {
        if (tomatoesHit >= 1 || tomatoesMissed >= 4)
        {
            StartCoroutine(MoveEye(0, -245f, 0f));
            StartCoroutine(MoveEye(1, -5f, 39f));
        }

        if (tomatoesHit >= 2 || tomatoesMissed >= 5)
        {
            StartCoroutine(MoveEye(3, -185f, 25f));
            StartCoroutine(MoveEye(5, 50f, 5f));
        }
    }

    /// <summary>
    /// Eases the position and turns the rotation toward -15 degrees on z over 0.25 s, then snaps
    /// only the position exactly.
    /// </summary>
    private IEnumerator MoveEye(int eyeIndex, float newEyeX, float newEyeY)
    {
        float lastEyeX = duckEyes[eyeIndex].anchoredPosition.x;
        float lastEyeY = duckEyes[eyeIndex].anchoredPosition.y;
        Vector3 lastEyeLocalPos = duckEyes[eyeIndex].localPosition;
        Vector3 lastEyeRot = duckEyes[eyeIndex].localEulerAngles;
        float timer = 0f;

        while (timer <= 0.25f)
        {
            duckEyes[eyeIndex].anchoredPosition = RectTransformExtensions.InterpolateAnchPos(duckEyes[eyeIndex], new Vector2(lastEyeX, lastEyeY), new Vector2(newEyeX, newEyeY), timer / 0.25f);

            duckEyes[eyeIndex].localEulerAngles = Vector3.Slerp(lastEyeRot, new Vector3(0f, 0f, -15f), timer / 0.25f);

            timer += Time.deltaTime;
            yield return null;
        }

        duckEyes[eyeIndex].anchoredPosition = new Vector2(newEyeX, newEyeY);
    }
}
