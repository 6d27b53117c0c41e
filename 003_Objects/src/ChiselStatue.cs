/*
 * Runs a carving task where a chisel is dragged over one of several wood images. OnEnable places
 * the chisel at chiselTarget's offset, may hide it at random, and picks a random wood. Update
 * keeps an idle chisel on that offset and starts a drag on a left press over the hovered canvas.
 * While the drag stays on the same canvas, Update calls TryChiselWood every 0.85 seconds.
 * TryChiselWood tests the chisel position against the active WoodSign's ranges to carve, hide the
 * chisel, solve, mark correct or move to the next wood, which EnableCorrectWood shows after
 * resetting all woods.
 */
using System.Collections.Generic;
using UnityEngine;
using Prefabs.UI.Task_Panels.Common;
using Managers;
using UnityEngine.UI;

public class ChiselStatue : DraggableTaskPanel
{
    [SerializeField] private GameObject chisel;
    [SerializeField] private Transform chiselTarget;
    [SerializeField] private RectTransform woodTarget;
    [SerializeField] private Image[] woodImages;

    [SerializeField] private AudioClip chiselSound;
    
    private DraggableItem chiselItem;
    private int activeWoodIndex;
    private float chiselDelay;

    protected override void Awake()
    {
        base.Awake();
        // chiselItem stays null without a chisel, and OnEnable and Update then skip all chisel
        // work.
        if(chisel)
        {
            chiselItem = new DraggableItem
            {
                RectTransform = chisel.GetComponent<RectTransform>(),
                OriginalPosition = chisel.transform.localPosition
            };
        }
    }
    protected override void OnEnable()
    {
        base.OnEnable();
        if(chiselItem != null)
        {
            if(chisel)
                chisel.transform.localPosition = Extensions.RectToOffset(parentPanel, chiselItem.RectTransform, chiselTarget);

            // Index 0 always shows the chisel. Otherwise it shows when Random.value falls under
            // selectedIndex / 3: about one time in three for index 1 and two in three for index 2.
            chiselItem.RectTransform.gameObject.SetActive(selectedIndex == 0 || UnityEngine.Random.value < selectedIndex / 3f);

            // A shown chisel starts at scale 1.2, and TryChiselWood squashes it on each cut.
            if(chiselItem.RectTransform.gameObject.activeSelf)
                chiselItem.RectTransform.localScale = Vector3.one * 1.2f;
        }
        // Integer Random.Range excludes the maximum, so any valid wood index can be chosen.
        activeWoodIndex = Random.Range(0, woodImages.Length);
        chiselDelay = 0;
        EnableCorrectWood();
    }
    void OnDisable()
    {
        // Contains is checked first, so the Idle event fires only when this panel was in
        // cantUndoPanels and was removed.
        if(cantUndoPanels.Contains(this) && cantUndoPanels.Remove(this))
        {
            EventManager.TriggerPanelEvent(this, PanelStatus.Idle);
        }
    }
    void Update()
    {

        if (chiselItem != null)
        {
            // Recomputes the target offset every frame, passing OriginalPosition by ref, so an
            // idle chisel follows chiselTarget.
            Extensions.RectToOffset(chiselItem.RectTransform, parentPanel, chiselTarget, ref chiselItem.OriginalPosition, out Vector3 newPos);

            if (!beingHeld && chiselItem.RectTransform.gameObject.activeSelf)
                chisel.transform.localPosition = newPos;

            // A drag starts only when the chisel is shown and not held, a canvas is hovered, the
            // mouse lies inside that canvas camera's viewport rect, and the left button went down
            // this frame.
            if(chiselItem.RectTransform.gameObject.activeSelf && !beingHeld && hoverRectIndex != -1 && RectCanvases[hoverRectIndex].localCameraRect.Contains(RectCanvases[hoverRectIndex].cam.ScreenToViewportPoint(Input.mousePosition)) && Input.GetMouseButtonDown(0))
            {
                RectangleHandle(chiselItem.RectTransform, parentPanel, chiselTarget, 50f, 50f, 0.25f, 2.5f, 0.75f);
                Active = true;
                // The same containment test has just passed, so originalHeld becomes
                // hoverRectIndex. Carving continues only while the hover stays on that canvas.
                originalHeld = RectCanvases[hoverRectIndex].localCameraRect.Contains(RectCanvases[hoverRectIndex].cam.ScreenToViewportPoint(Input.mousePosition)) ? hoverRectIndex : -1;
            }
            if(Active && originalHeld == hoverRectIndex && beingHeld)
            {
                chiselDelay += Time.deltaTime;

                // The timer resets after each attempt, so a held chisel tries to carve at most
                // once every 0.85 s.
                if(chiselDelay > 0.85f)
                {
                    TryChiselWood();
                    chiselDelay = 0;
                }
            }
        }
    }
    private void TryChiselWood()
    {   

        WoodSign xSign = woodImages[activeWoodIndex].GetComponent<WoodSign>();

        Rect start = xSign.startRange;
        Rect end = xSign.targetRange;
		Rect down = xSign.endRange;

		Vector2 anchoredPos = chisel.transform.localPosition;
        // backwards means the start range lies right of the target range, and it selects C1
        // instead of C3 as the lock circle.
        bool backwards = start.position.x > end.position.x;
        #region Bounds Checking
        //in between boundaries

        if (end.Contains(anchoredPos))
        {
            ChiselWood();
            EmitSound(chiselSound);
            // Squashes the chisel. A wood y scale near 2 gives 0.9. Otherwise Max(0.8, 0.8 - scale
            // / 20) gives 0.8 for any positive scale; e.g. scale 1 gives 0.75, raised to 0.8.
            chiselItem.RectTransform.localScale = Extensions.RoughlyEqual(woodImages[activeWoodIndex].rectTransform.localScale.y, 2f) ? new Vector3(1f, 0.9f, 1f) : new Vector3(1f, Mathf.Max(0.8f, 0.8f - woodImages[activeWoodIndex].rectTransform.localScale.y / 20f), 1f);
        }
        //out of bounds if directly entering wood
        else if (start.Contains(anchoredPos))
        {
            // Being inside the start range rather than the target range takes the chisel away.
            if(chiselItem.RectTransform.gameObject.activeSelf)
            {
                chiselItem.RectTransform.gameObject.SetActive(false);
            }
        }

        #endregion

        #region Wood Sign Success Detection (if End of Wood Sign is Reached after hitting the lock in circle)

        else if (Mathf.Abs(anchoredPos.x - down.center.x) <= 0.25f)
		{
            // Within 0.25 of the end range's centre x, the task is solved only if isSolution is
            // set and the lock circle still has fill. isSolution is cleared first, so Solve runs
            // once.
            if (isSolution && xSign.Circle(backwards ? xSign.C1 : xSign.C3).fillAmount > 0)
            {
                isSolution = false;
                Solve();
            }
            else if(activeWoodIndex == woodImages.Length - 1)
            {
                // In this branch the index is the last one, so the argument is always true.
                Correct(chiselItem.RectTransform.gameObject.activeSelf || activeWoodIndex == woodImages.Length - 1);
            }
            else if(++activeWoodIndex < woodImages.Length)
            {
                // Any other wood advances the index and shows the next wood.
                EnableCorrectWood();
            }
        }
        #endregion
    }
    private void ChiselWood()
    {
        WoodSign xSign = woodImages[activeWoodIndex].GetComponent<WoodSign>();

        Rect end = xSign.targetRange;

        bool backwards = xSign.startRange.position.x > end.position.x;

        // Empties the lock circle and points C2's fill origin along the carving direction.
        xSign.Circle(backwards ? xSign.C1 : xSign.C3).fillAmount = 0;

        xSign.Circle(xSign.C2).fillOrigin = backwards ? 1 : 0;

        // The lock circle has just been emptied, so this branch depends on Active alone. When
        // Active is false, both end circles refill, C2's origin flips, and the wood grows by 0.1
        // in y and moves down by a twentieth of startSize.y.
        if (xSign.Circle(backwards ? xSign.C1 : xSign.C3).fillAmount <= 0 && !Active)
        {
            xSign.Circle(xSign.C1).fillAmount = 1;
            xSign.Circle(xSign.C3).fillAmount = 1;

            xSign.Circle(xSign.C2).fillOrigin = backwards ? 0 : 1;

            woodImages[activeWoodIndex].rectTransform.localScale += Vector3.up * 0.1f;
            woodImages[activeWoodIndex].rectTransform.anchoredPosition += Vector2.down * startSize.y / 20;
        }
		else if(!Active && xSign.val > 1 && xSign.Circle(xSign.C2).fillAmount < 1)
        {
			xSign.Circle(xSign.C2).fillAmount += 1 / xSign.circle2Notches;
        }
    }
    private void EnableCorrectWood()
    {
        //Reset all images!
        for(int n = 0; n < woodImages.Length; n++)
        {
            if(Extensions.RoughlyEqual(woodImages[n].rectTransform.localScale.x, 1.5f) == false)
            {
                // Every wood returns to scale 1.5 and a zero anchored position. The circle on its
                // start side, index 0 for right-to-left wood and 2 otherwise, gets fill origin 1.
                woodImages[n].rectTransform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            }
            if(woodImages[n].rectTransform.anchoredPosition != Vector2.zero)
            {
                woodImages[n].rectTransform.anchoredPosition = Vector2.zero;
            }
            if(woodImages[n].GetComponent<WoodSign>().Circle(
                woodImages[n].GetComponent<WoodSign>().startRange.position.x >
                woodImages[n].GetComponent<WoodSign>().targetRange.position.x ? 0 : 2).fillOrigin != 1)

                woodImages[n].GetComponent<WoodSign>().Circle(
                woodImages[n].GetComponent<WoodSign>().startRange.position.x >
                woodImages[n].GetComponent<WoodSign>().targetRange.position.x ? 0 : 2).fillOrigin = 1;
        }
        //Enable the active one
        woodImages[activeWoodIndex].gameObject.SetActive(true);
        // The active wood is then set back to scale 1, and woodTarget is sized to it plus 4 units
        // of height.
        woodImages[activeWoodIndex].rectTransform.localScale = Vector3.one;
        woodTarget.sizeDelta = woodImages[activeWoodIndex].rectTransform.sizeDelta + Vector2.up * 4;
        activeWoodIndex = Mathf.Clamp(activeWoodIndex, 0, woodImages.Length - 1);
    }
}
