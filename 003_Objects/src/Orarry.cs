/*
 * Runs the orrery task, in which three nested rings are turned by drag or gamepad. OnEnable finds
 * the rings and their outlines under mainFrame, reads the saved ring rotations from
 * GameController, and calls UpdateTargetRing. UpdateTargetRing picks a solution from the
 * GameController configurations and makes the first ring whose saved rotation differs from it the
 * target. GrabRing and ReleaseRing set and clear grabbedRing. Each Update first snaps a held ring
 * whose condition holds and checks the win. It then converts drag distance from grabPos into a
 * rotation step for the held ring, and SetRing applies all three angles to the images.
 */
using Core;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Orarry : Prefabs.UI.Task_Panels.Common.TaskPanel
{
    [SerializeField] private RectTransform mainFrame;
    [SerializeField] private Image[] rings;
    [SerializeField] private Image[] ringOutlines;
    [SerializeField] private AudioSource scrapeAudioSource;

    /// <summary>
    /// These are the live ring angles that drags change and SetRing applies, seeded from the saved
    /// rotations.
    /// </summary>
    private float[] initialRingRotations;
    private float[] targetRingRotations;
    /// <summary>
    /// Zero-based index of the ring that must match. CheckWin compares only this ring.
    /// </summary>
    private int targetRing;
    /// <summary>
    /// One-based, so 1 means rings[0]. Zero means no ring is held.
    /// </summary>
    private int grabbedRing;
    private Vector2 grabPos;
    /// <summary>
    /// The last applied rotation step. Its sign feeds the stop checks in Update.
    /// </summary>
    private float lastAngleChange = 0;

    [SerializeField] private GamepadTaskHelper gamepadTaskHelper;

    protected override void OnEnable()
    {
        base.OnEnable();

        targetFrameworkId = "orarry";

        rings = new Image[3]
        {
            mainFrame.Find("Base_Outer").GetComponent<Image>(),
            mainFrame.Find("Secondary_Base_Middle").GetComponent<Image>(),
            mainFrame.Find("Secondary_Base_Inner").GetComponent<Image>()
        };
        ringOutlines = new Image[3]
        {
            mainFrame.Find("Base_Outer/Orarry_PrimaryOuter").GetComponent<Image>(),
            mainFrame.Find("Secondary_Base_Middle/Orarry_SecondaryMiddle").GetComponent<Image>(),
            mainFrame.Find("Secondary_Base_Inner/Orarry_SecondaryCenter").GetComponent<Image>()
        };

        for (int i = 0; i < 3; i++)
        {
            // Only rings that have a child carry an Orb whose alpha is reset.
            if (rings[i].transform.childCount != 0)
                rings[i].transform.GetChild(0).GetComponent<Orb>().resetAlpha();
        }

        initialRingRotations = new float[3]
        {
            GameController.GetOrarryRotation(0),
            GameController.GetOrarryRotation(1),
            GameController.GetOrarryRotation(2)
        };
        targetRingRotations = new float[3] { 0, 0, 0 };

        UpdateTargetRing();
        SetRing();
    }

    private void UpdateTargetRing()
    {
        // Only "0 or not 0" matters here: 0 picks configuration 0, and any other value picks
        // configuration 1.
        int random = Random.Range(0, GameController.GetOrarryConfs().Length);
        foreach (var conf in GameController.GetOrarryConfs())
        {
            Debug.Log($"Keys: \n\tDefault: {conf.defaultSolution.Join()}\n\tAlternative: {conf.alternativeSolution.Join()}");
        }
        {
            if (random == 0)
            {
                // For configuration 0 the default solution is used 99 times in 100, because only a
                // roll of 0 selects the alternative. Configuration 1 splits evenly.
                bool useDefault = Random.Range(0, 100) != 0;
                targetRingRotations = useDefault
                    ? GameController.GetOrarryConfs()[0].defaultSolution
                    : GameController.GetOrarryConfs()[0].alternativeSolution;
                Debug.Log($"Which it uses: {(useDefault ? "Default" : "Alternative")} - Target Ring(s) at 0: {targetRingRotations.Join()}");
            }
            else
            {
                bool useDefault = Random.Range(0, 2) == 0;
                targetRingRotations = useDefault
                    ? GameController.GetOrarryConfs()[1].defaultSolution
                    : GameController.GetOrarryConfs()[1].alternativeSolution;
                Debug.Log($"Which it uses: {(useDefault ? "Default" : "Alternative")} - Target Ring(s) at 1: {targetRingRotations.Join()}");
            }
        }
        // Ring 0's outline is rotated to its target angle. The outlines of rings 1 and 2 are moved
        // onto a 0.3-radius circle, with the target value passed directly to Cos and Sin. The loop
        // stops at the first ring whose saved rotation differs from the target; if none differs,
        // targetRing keeps its earlier value, which is 0 on the first enable.
        for (int i = 0; i < 3; i++)
        {
            if (i == 0)
                ringOutlines[0].rectTransform.localRotation = Quaternion.Euler(0, 0, targetRingRotations[i]);
            else
                ringOutlines[i].rectTransform.localPosition = new Vector3(Mathf.Cos(targetRingRotations[i]), Mathf.Sin(targetRingRotations[i])) * 0.3f;

            if (GameController.GetOrarryRotation(i) != targetRingRotations[i])
            {
                targetRing = i;
                break;
            }
        }
        Debug.Log("Target Ring: " + (targetRing + 1));
    }

    private void CheckWin()
    {
        // An exact float equality. The snap steps in Update copy the target value across, which
        // makes it hold.
        if (initialRingRotations[targetRing] == targetRingRotations[targetRing])
            WinTask();
    }

    private void Update()
    {
        if (Skipping || !active)
            return;

        if (usingGamepad)
        {
            // With a gamepad, each of rings 0 and 1 that is not the target gets its animator
            // disabled, an alternate sprite chosen by its name prefix, and its outline set to
            // one-third alpha.
            for (int i = 0; i < 2; i++)
            {
                if (i == targetRing)
                    continue;

                var animator = rings[i].GetComponent<Animator>();
                if (animator != null) animator.enabled = false;

                rings[i].sprite = rings[i].name.StartsWith("Base") ? spriteAssets[1] : spriteAssets[3];
                ringOutlines[i].color = new Color(ringOutlines[i].color.r, ringOutlines[i].color.g, ringOutlines[i].color.b, 1f / 3);
            }
        }

        if (targetRing == 2)
            ringOutlines[2].color = new Color(ringOutlines[2].color.r, ringOutlines[2].color.g, ringOutlines[2].color.b, 1f / 3);

        // Each case snaps the held ring once its condition holds: it dims the ring to alpha 0.25,
        // copies the target angle, aligns the outline and releases the grab. It returns before
        // CheckWin, so the win is seen on the next frame.
        switch (grabbedRing)
        {
            case 1:
                // Ring 1 also snaps when the target is ring 2, when the target is ring 1 and ring
                // 0 already matches, or when the two angles normalized from -180 differ by a
                // multiple of 360.
                if (targetRing == 2 || (targetRing == 1 && initialRingRotations[0] == targetRingRotations[0])
                    || ((CustomMath.NormalizeAngle(initialRingRotations[0], -180) - CustomMath.NormalizeAngle(targetRingRotations[0], -180)) % 360) == 0)
                {
                    rings[0].color = new Color(1f, 1f, 1f, 0.25f);
                    initialRingRotations[0] = targetRingRotations[0];
                    ringOutlines[0].rectTransform.localRotation = Quaternion.Euler(0, 0, targetRingRotations[0]);
                    ReleaseRing();
                    return;
                }
                break;
            case 2:
                // Ring 2 snaps whenever targetRing is 2, or whenever its angle already equals its
                // target.
                if ((targetRing == 2 && initialRingRotations[1] == targetRingRotations[1]) || targetRing == 2
                    || ((targetRing == 2 && initialRingRotations[1] == targetRingRotations[1])
                        || (targetRingRotations[1] - initialRingRotations[1] == 0)))
                {
                    rings[1].color = new Color(1f, 1f, 1f, 0.25f);
                    initialRingRotations[1] = targetRingRotations[1];
                    ringOutlines[1].rectTransform.localPosition = new Vector3(Mathf.Cos(targetRingRotations[1]), Mathf.Sin(targetRingRotations[1])) * 0.3f;
                    ReleaseRing();
                    return;
                }
                break;
            case 3:
                // Ring 3 snaps only on an exact match.
                if (targetRingRotations[2] - initialRingRotations[2] == 0)
                {
                    rings[2].color = new Color(1f, 1f, 1f, 0.25f);
                    initialRingRotations[2] = targetRingRotations[2];
                    ringOutlines[2].rectTransform.localPosition = new Vector3(Mathf.Cos(targetRingRotations[2]), Mathf.Sin(targetRingRotations[2])) * 0.3f;
                    ReleaseRing();
                    return;
                }
                break;
        }

        CheckWin();

        // Dragging needs a held ring and, on gamepad, a helper whose CrankAnchor supplies the
        // position.
        if (grabbedRing == 0 || (usingGamepad && gamepadTaskHelper == null))
            return;

        Vector2 pos = usingGamepad
            ? gamepadTaskHelper.CrankAnchor.localPosition
            : Input.mousePosition;
        // The scale is the frame scale times screen width over 1080. A frame scale of 1 on a
        // 1920-pixel-wide screen gives about 1.78, and the drag is multiplied by 100 and divided
        // by it.
        var scale = mainFrame.localScale.x * Screen.width / 1080;

        Vector2 offset = (pos - grabPos);

        Vector2 temp = new Vector2(offset.x, offset.y) * 100f / scale;

        // Grab 1 drives index 0 and grabs 2 and 3 drive index 1. Grab 2 drives index 2 instead
        // when ring 2 is the target, or when ring 1 is the target and ring 0 already matches.
        int ringIndex = grabbedRing == 1 ? 0 : 1;
        if (targetRing == 2 || (targetRing == 1 && initialRingRotations[0] == targetRingRotations[0]))
        {
            if (grabbedRing == 2)
                ringIndex = 2;
        }

        ringOutlines[ringIndex].enabled = true;

        // A mostly sideways drag (vertical under 5 units) is ignored when it pushes against the
        // last step's direction while the ring is short of its target on that side.
        bool wasClockwiseBeingStopped = (lastAngleChange > 0f && initialRingRotations[ringIndex] < targetRingRotations[ringIndex])
                                    && (Mathf.Abs(temp.y) < 5f && temp.x < 0f && grabbedRing > 0);
        bool wasCounterClockwiseBeingStopped = (lastAngleChange < 0f && initialRingRotations[ringIndex] > targetRingRotations[ringIndex])
                                            && (Mathf.Abs(temp.y) < 5f && temp.x > 0f && grabbedRing > 0);
        if (wasClockwiseBeingStopped || wasCounterClockwiseBeingStopped)
            return;

        // A drag whose doubled inverse-sine angle exceeds 360 is dropped and the scrape sound
        // stops. Otherwise any vertical movement plays the scrape.
        if (CustomMath.InverseSinAngle(temp.y) * 2 > 360)
        {
            scrapeAudioSource.Stop();
            return;
        }
        else
        {
            if (temp.y != 0)
                scrapeAudioSource.Play();
            else
                scrapeAudioSource.Stop();
        }

        if (ringIndex != 0)
        {
            float sinVal = SinAngle(CustomMath.InverseSinAngle(temp.y));
            if (scale != 0)
            {
                scrapeAudioSource.volume = Mathf.Abs(SinAngle(Mathf.Sin(Mathf.Rad2Deg * temp.y / 100)) / 200);
                // The step is the signed sine term times 100 minus ringIndex/2*50. That is integer
                // division, so ring 1 uses 100 and ring 2 uses 50. The result is clamped to
                // 0..360, and the outline is placed on the 0.3 circle at that angle in degrees.
                initialRingRotations[ringIndex] = Mathf.Clamp(initialRingRotations[ringIndex] + (-sinVal * (100 - (ringIndex / 2 * 50))) / scale, 0, 360);
                ringOutlines[ringIndex].rectTransform.localPosition = new Vector3(Mathf.Cos(Mathf.Deg2Rad * initialRingRotations[ringIndex]), Mathf.Sin(Mathf.Deg2Rad * initialRingRotations[ringIndex])) * 0.3f;
                lastAngleChange = sinVal;
            }
        }
        else
        {
            if (scale != 0)
            {
                scrapeAudioSource.volume = Mathf.Abs(SinAngle(Mathf.Sin(Mathf.Rad2Deg * temp.y / 100)) / 200);
                // Ring 0 uses the same sine term, signed by the vertical drag and scaled by 100,
                // clamped to -360..360. Its outline rotates rather than moves.
                initialRingRotations[ringIndex] = Mathf.Clamp(initialRingRotations[ringIndex] + ((temp.y < 0) ? -SinAngle(CustomMath.InverseSinAngle(temp.y)) : SinAngle(CustomMath.InverseSinAngle(temp.y))) * 100 / scale, -360, 360);
                ringOutlines[ringIndex].rectTransform.localRotation = Quaternion.Euler(0, 0, initialRingRotations[ringIndex]);
                lastAngleChange = temp.y;
            }
        }

        SetRing();
    }

    public void GrabRing(int index)
    {
        // A new grab is refused until ReleaseRing clears grabbedRing. Grabs also require an
        // active, unfinished panel.
        if (grabbedRing != 0 || (usingGamepad && gamepadTaskHelper == null))
            return;

        if (active && !finished)
        {
            grabbedRing = index;
            grabPos = usingGamepad ? gamepadTaskHelper.CrankAnchor.localPosition : Input.mousePosition;
            // The index is one-based, so 1 highlights rings[0]. Values outside 1..3 would fall out
            // of range.
            rings[index - 1].color = new Color(1f, 1f, 1f, 0.9f);
        }
    }

    public void ReleaseRing()
    {
        if (grabbedRing == 0)
            return;

        rings[grabbedRing - 1].color = new Color(1f, 1f, 1f, 1f);
        ringOutlines[grabbedRing - 1].enabled = false;
        grabbedRing = 0;
        grabPos = Vector2.zero;
        scrapeAudioSource.Stop();
    }

    private float SinAngle(float angle)
    {
        // Returns the sine of the value, taken as radians, forced to the input's sign. For
        // example, -1 gives -0.84, and 4 gives +0.76 although sin(4) is negative.
        return Mathf.Abs(Mathf.Sin(angle)) * Mathf.Sign(angle);
    }

    private void SetRing()
    {
        rings[0].rectTransform.localRotation = Quaternion.Euler(0, 0, initialRingRotations[0]);
        rings[1].rectTransform.localRotation = Quaternion.Euler(0, 0, initialRingRotations[1]);
        // Each child gets its ring's angle minus the next outer ring's angle. Ring 1 at 90 with
        // ring 0 at 30 gives the child 60.
        if (rings[1].transform.GetChild(0))
            rings[1].transform.GetChild(0).localRotation = Quaternion.Euler(0, 0, initialRingRotations[1] - initialRingRotations[0]);
        rings[2].rectTransform.localRotation = Quaternion.Euler(0, 0, initialRingRotations[2]);
        if (rings[2].transform.GetChild(0))
            rings[2].transform.GetChild(0).localRotation = Quaternion.Euler(0, 0, initialRingRotations[2] - initialRingRotations[1]);
    }
}
