/*
 * Runs a pouring task. While the left mouse button is held, or the gamepad cursor's scroll-wheel
 * handling reports input, one randomly chosen water stream plays and the mug rises toward full. On
 * release, every stream is told to stop. UpdateStreamAnimators applies the chosen stream to the
 * animators.
 */
using DG.Tweening;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;

public class FillMugWithWater : TaskPanel
{
    [SerializeField] private GameObject mug;
    [SerializeField] private RectTransform mainFrame;
    [SerializeField] private Animator[] waterStreamAnimators;
    [SerializeField] private float[] underFaucetPositions;
    [SerializeField] private AudioSource pouringSource, fillingSource;
    [SerializeField] private GamepadCursor gamepadCursor;
    
    private int pouringHash;
    private Canvas canvas;
    private int activeStream;
    private float nextStreamChange;
    private float filledPerc;

    protected override void OnEnable()
    {
        base.OnEnable();
        // -69.5 is the empty level, and the mug's local y doubles as the fill level.
        filledPerc = -69.5f;
        mug.transform.localPosition = new Vector2(mug.transform.localPosition.x, -69.5f);
    }

    private void OnDisable()
    {
        DOTween.Kill(this);
    }

    private void Update()
    {
        ProcessUIScaling(mainFrame, 10f, 10f);

        var wasProcessed = gamepadCursor.ProcessScrollWheel(canvas);
        var leftMouseDown = Input.GetMouseButton(0) || wasProcessed;

        // Releasing sets activeStream to -1, which matches no animator, so all are told to stop.
        // Filling pauses without losing progress.
        if (!leftMouseDown)
        {
            activeStream = -1;
            UpdateStreamAnimators();
            return;
        }
        
        // nextStreamChange starts at 0, so the first pour picks a stream at once. After that a new
        // random stream, possibly the same one, is chosen every 0 to 1.5 seconds.
        if (Time.time - nextStreamChange > 0f)
        {
            activeStream = Random.Range(0, waterStreamAnimators.Length);
            nextStreamChange = Time.time + Random.Range(0f, 1.5f);
            UpdateStreamAnimators();
        }

        // The poured water fills the mug: its level (the mug's height, from -69.5 empty) rises to 0, full in three
        // seconds of pouring; full, the task is done.
        filledPerc = Mathf.MoveTowards(filledPerc, 0f, 69.5f / 3f * Time.deltaTime);
        mug.transform.localPosition = new Vector2(mug.transform.localPosition.x, filledPerc);
        if (filledPerc >= 0f)
            CompleteTask();
    }

    private void UpdateStreamAnimators()
    {
        for (var i = 0; i < waterStreamAnimators.Length; i++)
        {
            var animator = waterStreamAnimators[i];

            // The active stream has its particles switched on and is moved under its faucet, using
            // the x from underFaucetPositions at the same index. The others only have the pouring
            // flag cleared.
            if (i == activeStream)
            {
                var waterStream = animator.transform.GetChild(0).GetComponent<ParticleSystem>();
                var particleEmission = waterStream.emission;
                particleEmission.enabled = true;
                animator.transform.localPosition = new Vector3(underFaucetPositions[i], animator.transform.localPosition.y);
                animator.SetBool(pouringHash, true);
            }
            else
                animator.SetBool(pouringHash, false);
        }
    }
}
