/*
 * Runs a task where lids are dragged onto canopic jars. OnEnable seats each lid on its jar,
 * derives jarPadding from the gap between jars 0 and 2, and clears the lock and occupied tables.
 * It then reruns RandomizeTransforms until no two lids lie within 2 units and all share one
 * rounded y. Update grabs a lid on a left press over the hovered canvas and, on release, locks it
 * when it lies within lidLockInDistance of its matching jar. CheckWin solves once each lid is
 * locked on the jar with the same index. Only one lid is held at a time.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.UI;

using Prefabs.UI.Task_Panels.Common;
using Managers;

using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;

public class CloseCanopicJars : DraggableTaskPanel, GamepadCursor.IGamepadCursor
{
    [SerializeField] private RectTransform[] jars;
    [SerializeField] private Image[] jarLids;
    [SerializeField] private float jarPadding, lidLockInDistance, lidLockInDisplacement;
    [SerializeField] private SfxGroup sfx;

    private DraggableItem lidItem;
    private float sqrLidLockInDistance;
    private RectTransform heldLid;
    /// <summary>
    /// Meaningful only while heldLid is set; ReleaseHeldLid sets it back to -1.
    /// </summary>
    private int heldLidIndex;
    /// <summary>
    /// Holds, for each lid, its own index once it is locked on its jar, or -1 otherwise.
    /// </summary>
    private int[] lidLockedJars;
    /// <summary>
    /// Set while a lid is held. The grab loop in Update skips such lids, and RandomizeTransforms
    /// moves only them.
    /// </summary>
    private bool[] jarsOccupied;


    protected override void Awake()
    {
        base.Awake();
        // Squared once here, so Update can compare against SqrMagnitude without a square root.
        sqrLidLockInDistance = lidLockInDistance * lidLockInDistance;
    }
    protected override void OnEnable()
    {
        base.OnEnable();

        // The DraggableItem is built once, from lid 0, and reused on later enables.
        if (lidItem == null)
        {
            lidItem = new DraggableItem()
            {
                RectTransform = jarLids[0].rectTransform,
                OriginalPosition = jarLids[0].rectTransform.localPosition
            };
        }

        for (int j = 0; j < jarLids.Length; j++)
        {
            RectTransform jarLid, parent;
            parent = jars[j];
            jarLid = jarLids[j].rectTransform;

            jarLid.localScale = Vector3.one;

            // jarPadding still holds its previous value here: the inspector value on the first
            // enable, and afterwards the non-negative padding computed below. So later enables
            // always copy the jar's world position.
            if (jarPadding >= 0)
                jarLid.position = parent.position.Flattern();
            else
            {
                jarLid.anchoredPosition = parent.anchoredPosition;
                jarLid.rotation = parent.rotation;
            }
            jarLid.localPosition = jarLid.localPosition.Flattern();
        }
        float jar1x = jars[0].localPosition.x.ForceRound(0.0015f),
          jar3x = jars[2].localPosition.x.ForceRound(0.0015f),
          horizontalStudSpace = (jar1x - jar3x);
        float jarscale = jars[0].localScale.x.ForceRound(0.001f);
        // Example: jar 0 at x -120, jar 2 at x 120 and scale 1 give |-240 - 106.11| rounded, a
        // padding of 346.
        jarPadding = Mathf.Round(System.Math.Abs(horizontalStudSpace - 2 * 53.05613f * jarscale));

        lidLockedJars = Enumerable.Repeat(-1, jars.Length).ToArray();
        jarsOccupied = new bool[jars.Length];

        bool invalidPosition;

        // The outer loop repeats until every lid's y, rounded by ForceRound, is the same. The
        // inner loop repeats until no pair of lids is closer than 2 units.
        do
        {
            do
            {
                //invalidPosition is set to false by default.
                invalidPosition = false;

                RandomizeTransforms(jarLids);
                for (int i = 0; i < jarLids.Length && !invalidPosition; i++)
                {
                    for (int j = 0; j < jarLids.Length; j++)
                    {
                        // Each pair is tested in both orders, and one close pair is enough to
                        // force a retry.
                        if (i != j && Vector3.Distance(jarLids[i].rectTransform.localPosition, jarLids[j].rectTransform.localPosition) < 2)
                        {
                            invalidPosition = true;
                        }
                    }
                }
            }
            while (invalidPosition);
        }
        while (jarLids.Select(j => j.rectTransform.localPosition.y.ForceRound(0.001f)).Distinct().Count() > 1);

        heldLid = null;
    }
    void OnDisable()
    {
        #region Trim things
        // A held lid is released first, so its parent, scale and occupied flag are restored before
        // the panel goes away.
        if (heldLid != null)
            ReleaseHeldLid();
        if(cantUndoPanels.Contains(this) && cantUndoPanels.Remove(this))
        {
            EventManager.TriggerPanelEvent(this, PanelStatus.Idle);
        }
        #endregion
    }
    /// <summary>
    /// Randomises the position of all given transforms based on their initial positions,
    /// shifting them left or right by a random number of steps.
    /// </summary>
    private void RandomizeTransforms(Component[] transforms)
    {
        // n picks the direction (-1 left, 0 none, 1 right) and m the step count from 1 to 3. Both
        // are shared by every transform in one call.
        int n = Random.Range(-1, 2);
        int m = Random.Range(1, 4);

        for (int i = 0; i < transforms.Length; i++)
        {
            // Only transforms whose jarsOccupied flag is set are moved.
            if (jarsOccupied[i])
            {
                switch (n)
                {
                    // One step is the lid's width times its x scale plus jarPadding. Width 100,
                    // scale 1, padding 10 and m 2 shift the lid 220 to the left.
                    case -1:
                        ((RectTransform)transforms[i].transform).localPosition = new Vector3(
                            (((RectTransform)transforms[i].transform).localPosition.x - (((RectTransform)transforms[i].transform).rect.width * ((RectTransform)transforms[i].transform).localScale.x + jarPadding) * m).ForceRound(),
                            ((RectTransform)transforms[i].transform).localPosition.y,
                            ((RectTransform)transforms[i].transform).localPosition.z
                            );
                        break;

                    case 0:
                        ((RectTransform)transforms[i].transform).localPosition = new Vector3(
                            (((RectTransform)transforms[i].transform).localPosition.x).ForceRound(),
                            ((RectTransform)transforms[i].transform).localPosition.y,
                            ((RectTransform)transforms[i].transform).localPosition.z
                            );
                        break;

                    case 1:
                        ((RectTransform)transforms[i].transform).localPosition = new Vector3(
                            (((RectTransform)transforms[i].transform).localPosition.x + (((RectTransform)transforms[i].transform).rect.width * ((RectTransform)transforms[i].transform).localScale.x + jarPadding) * m).ForceRound(),
                            ((RectTransform)transforms[i].transform).localPosition.y,
                            ((RectTransform)transforms[i].transform).localPosition.z
                            );
                        break;
                }
            }
        }

    }
    void Update()
    {
        if (lidItem != null)
        {
            if (heldLid == null)
            {
                for (int i = 0; i < jarLids.Length; i++)
                {
                    // The hover test doesn't depend on i, so the first lid not marked occupied is
                    // the one grabbed. The heldLid check then stops further grabs in the same
                    // frame.
                    if (hoverRectIndex != -1 && !jarsOccupied[i] && RectCanvases[hoverRectIndex].localCameraRect.Contains(RectCanvases[hoverRectIndex].cam.ScreenToViewportPoint(Input.mousePosition)) && heldLid == null)
                    {
                        if (Input.GetMouseButtonDown(0))
                        {
                            GrabLid(i);
                        }
                    }
                }
            }
            else
            {
                // A release counts only while some canvas is hovered; a release elsewhere leaves
                // the lid held.
                if (hoverRectIndex != -1 && Input.GetMouseButtonUp(0))
                {
                    RectTransform jarRect = jars[heldLidIndex];

                    // Only the jar with the held lid's own index is tested. With lidLockInDistance
                    // 30 the limit is 900, so a lid off by (20, 20), a squared distance of 800,
                    // locks.
                    float dist = Vector3.SqrMagnitude(jarRect.localPosition - heldLid.localPosition);
                    if (dist < sqrLidLockInDistance)
                    {
                        // Locking records a lid's own index; CheckWin needs lidLockedJars[n] == n,
                        // and the array is filled with -1 each OnEnable, so no entry starts satisfied.
                        lidLockedJars[heldLidIndex] = heldLidIndex;
                        ReleaseHeldLid();
                        sfx.PlayOneShot(SfxName.CloseCanopicJarsSnapInPlace);

                        CheckWin();
                    }
                    else
                    {
                        // A miss clears any earlier lock for this lid and releases it at scale
                        // 1.2.
                        lidLockedJars[heldLidIndex] = -1;
                        ReleaseHeldLid(false);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Releases the lid currently being held.
    /// </summary>
    /// <param name="resetScale">Chooses between the smaller and the larger resting scale of the released lid.</param>
    public void ReleaseHeldLid(bool resetScale = true)
    {
        // Must run only while a lid is held; every line here uses heldLid or heldLidIndex before
        // both are cleared at the end.
        heldLid.transform.SetParent(parentPanel);

        heldLid.localScale = Vector3.one * (resetScale ? 0.9f : 1.2f);

        // Stores the release spot as the drag item's resting position.
        lidItem.OriginalPosition = heldLid.localPosition;

        jarsOccupied[heldLidIndex] = false;

        // Plays the LidPickedUp clip at the world origin.
        AudioSource.PlayClipAtPoint(sfx.Get(SfxName.LidPickedUp), Vector3.zero);

        heldLid = null;

        heldLidIndex = -1;
    }
    /// <summary>
    /// References and grabs the Nth jar lid, and starts dragging it.
    /// </summary>
    /// <param name="index"></param>
    public void GrabLid(int index)
    {
        heldLidIndex = index;
        heldLid = jarLids[index].rectTransform;

        // A held lid shrinks to 0.9 in x and y and keeps z at 1.
        heldLid.localScale = new Vector3(0.9f, 0.9f, 1f);

        // Marks the lid as taken, so the grab loop passes over it.
        jarsOccupied[index] = true;

        if(GamepadActive)
        {
            AssignHeldObject();
        }
    }
    /// <summary>
    /// Ensures all jars have their lids put on top.
    /// </summary>
    private void CheckWin()
    {
        bool won = true;
        // Stops at the first lid that is not locked on its own jar.
        for (int n = 0; won && n < lidLockedJars.Length; n++)
        {
            won = lidLockedJars[n] == n;
        }
        if (won)
        {
            Solve();
        }
    }
    public void OnGamepadConnected()
    {
    }

    public void OnGamepadDisconnected(bool closingPanel)
    {
        // While a lid is held its occupied flag is set, so the release uses scale 0.9 only when
        // closingPanel is true.
        if(heldLid != null && heldLidIndex >= 0)
            ReleaseHeldLid(!jarsOccupied[heldLidIndex] || closingPanel);
    }

    private void SetRaycast(bool gamepad)
    {
    }
}
