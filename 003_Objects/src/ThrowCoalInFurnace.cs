/*
 * A furnace-stoking panel: the shovel follows the pointer while the left button is held and is
 * swung when the button is let go. OnEnable collects the coal children in random order and clears
 * their targets. While the shovel carries coal over the drop area, the active coal's target tracks
 * the point on the drop line under the shovel tip, and Update eases every coal that has a target
 * toward it. The win check completes the task once no coal object is active.
 */
using Prefabs.UI.Task_Panels.Common;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using CyleTia.Managers;

public class ThrowCoalInFurnace : DraggableTaskPanel
{
    [SerializeField] private GameObject shovel;
    [SerializeField] private GameObject shovelTip;
    [SerializeField] private PolygonCollider2D coalPickupArea;
    [SerializeField] private PolygonCollider2D coalDropArea;
    [SerializeField] private EdgeCollider2D coalDropLine;

    [SerializeField] private Sprite[] coalSprites;
    [SerializeField] private Transform coalContainer;
    [SerializeField] private SfxGroup sfx;

    private GameObject[] coals;
    /// <summary>
    /// One optional target per coal, parallel to coals after the random reorder; null means the
    /// coal stays where it is.
    /// </summary>
    private Vector2?[] coalTargetPositions;
    private DraggableItem shovelItem;
    private float swingDelay;
    private bool shovelHasCoal;
    private int activeCoalIndex;

    protected override void Awake() =>
        base.Awake();

    protected override void OnEnable()
    {
        base.OnEnable();

        shovelHasCoal = false;
        // -1 is the starting value SwingShovel tests for; the swing sound plays only while the
        // delay still equals it.
        swingDelay = -1f;
        coals = new GameObject[coalContainer.childCount];
        coalTargetPositions = new Vector2?[coalContainer.childCount];

        for (int i = 0; i < coalContainer.childCount; i++)
            coals[i] = coalContainer.GetChild(i).gameObject;

        coals = coals.OrderBy(_ => Random.value).ToArray();
    }

    private void OnDisable() =>
        UnityEngine.Cursor.visible = true;

    private void Update()
    {
        if (powerOff == false && shovelItem != null)
        {
            if (!CrossPlatformInputManager.GetMouseButton(0))
                SwingShovel();
            else shovelItem.rect.position =
                Vector2.Lerp(shovelItem.rect.position, (Vector2)Input.mousePosition + shovelItem.offset,
                    .25f);

            if (shovelHasCoal && RectTransformUtility.RectangleContainsScreenPoint(coalDropArea.transform as RectTransform, Input.mousePosition, null))
            {
                coalTargetPositions[activeCoalIndex] = GetCoalLinePos(shovelTip.transform.position.x);
            }
        }

        for (int i = 0; i < coals.Length; i++)
        {
            if (!coalTargetPositions[i].HasValue)
                continue;
            // Coals within 1 unit of their target, a squared distance under 1, stop moving.
            if ((coals[i].transform.position - (Vector3)coalTargetPositions[i].Value).sqrMagnitude < 1f)
                continue;

            // Covers deltaTime times 20 of the gap per frame, about a third at 60 fps.
            coals[i].transform.position = Vector3.Lerp(coals[i].transform.position,
                coalTargetPositions[i].Value, Time.deltaTime * 20f);
        }
    }

    private void SwingShovel()
    {
        if(shovelHasCoal)
        {
            UnityEngine.Cursor.visible = true;
            // Trace from enable: swingDelay is exactly -1, so the sound plays; the delay then
            // drops to about -1.017 at 60 fps, which is below 0, so the coal is released on this
            // first swing frame and later swings no longer play the sound.
            if (swingDelay == -1f)
                sfx.PlayRandomClip();
            shovelItem.moveable = false;
            shovelItem.GetComponent<Image>().raycastTarget = true;
            shovelItem.EndDrag();

            shovelItem.ResetPosition();

            // Within 20 px the shovel snaps to the pointer; otherwise it closes a quarter of the
            // gap.
            if (Vector3.Distance(shovelItem.rect.position, (Vector2)Input.mousePosition + shovelItem.offset) < 20f)
            {
                shovelItem.rect.position = (Vector2)Input.mousePosition + shovelItem.offset;
                if ((shovelHasCoal && swingDelay == -1f) || (shovelHasCoal && swingDelay > 0))
                {
                    swingDelay -= Time.deltaTime;
                    if (swingDelay < 0)
                    {
                        shovelHasCoal = false;
                        shovelItem.moveable = true;
                    }

                }
                else
                    shovelItem.moveable = true;
            }
            else
            {
                shovelItem.rect.position = Vector2.Lerp(shovelItem.rect.position, (Vector2)Input.mousePosition + shovelItem.offset, .25f);
                if ((shovelHasCoal && swingDelay == -1f) || (shovelHasCoal && swingDelay > 0))
                {
                    swingDelay -= Time.deltaTime;
                    if (swingDelay < 0)
                    {
                        shovelHasCoal = false;
                        shovelItem.moveable = true;
                    }

                }
                else
                    shovelItem.moveable = true;
            }
        }
        else
        {
            UnityEngine.Cursor.visible = true;
            shovelItem.moveable = false;
            shovelItem.GetComponent<Image>().raycastTarget = true;
            shovelItem.EndDrag();

            shovelItem.ResetPosition();

            if (Vector3.Distance(shovelItem.rect.position, (Vector2)Input.mousePosition + shovelItem.offset) < 20f)
                shovelItem.rect.position = (Vector2)Input.mousePosition + shovelItem.offset;
            else shovelItem.rect.position =
                Vector2.Lerp(shovelItem.rect.position, (Vector2)Input.mousePosition + shovelItem.offset,
                    .25f);

            shovelItem.moveable = true;
        }
    }

    private void CheckWin()
    {
        foreach (GameObject t in coals)
            if (t.activeSelf)
                return;

        StopAllSounds();
        CompleteTask();
    }

    private Vector3 GetCoalLinePos(float x)
    {
        // Slope of the drop line from its first two points; a vertical line makes delta.x zero,
        // and the float division gives an infinite or NaN height.
        var delta = coalDropLine.points[1] - coalDropLine.points[0];

        // Height on that line at x plus a fixed 210: for points (0,0) and (100,50) and x = 40,
        // this is 0 + 0.5 × 40 + 210 = 230.
        var offset = coalDropLine.points[0].y + delta.y / delta.x * (x - coalDropLine.points[0].x) + 210;

        return new Vector3(x, offset, 0);
    }
}
