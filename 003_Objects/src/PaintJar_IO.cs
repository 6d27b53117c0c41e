/*
 * Runs a painting task in which a draggable brush takes a colour from one of sixteen jars and
 * applies it to areas. Awake picks a target row by scene: row 0 in the spaceship scene, a coin
 * flip between rows 0 and 3 elsewhere, and rows 4 to 6 in the north town square. It then loads the
 * matching text and rolls the starting area colours and brush colour. OnEnable registers the brush
 * as the only draggable item, and ResetTask colours the icon, jars, brush and areas. JarClicked
 * loads, swaps or empties the brush. AreaClicked writes a colour stepped through Rolling into the
 * first area whose colour index is nonzero. GetClosestArea finds the nearest area within 40 units.
 */
using System.Linq;
using Core;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;

public class PaintJar_IO : DraggableTaskPanel
{
    [SerializeField] private Image brush;
    [SerializeField] private Image[] areas;
    [SerializeField] private Image icon;
    [SerializeField] private Sprite[] icons;
    [SerializeField] private Sprite[] sprites;
    [SerializeField] private Color[] jarColors;
    [SerializeField] private RectTransform[] paintJars;

    [SerializeField] private SfxGroup sfx;

    /// <summary>
    /// Rows 0 to 3 hold ten entries and rows 4 to 6 hold twenty. Awake maps each entry to one
    /// area's starting colour, so areas needs at least as many entries as the chosen row.
    /// </summary>
    private readonly int[][] TARGETS =
    {
        new[] { 12, 10, 8, 16, 4, 14, 17, 2, 1, 13 },
        new[] { 13, 17, 1, 2, 16, 12, 4, 8, 11, 10 },
        new[] { 12, 11, 3, 14, 9, 5, 15, 6, 16, 10 },
        new[] { 12, 17, 1, 15, 9, 4, 16, 4, 5, 10 },

        new[] { 20, 0, 0, 3, 0, 0, 0, 0, 0, 18, 19, 5, 4, 1, 24, 8, 8, 0, 24, 2 },
        new[] { 11, 0, 3, 0, 0, 0, 0, 0, 0, 21, 20, 0, 2, 5, 8, 6, 0, 0, 0, 0 },
        new[] { 14, 0, 0, 1, 0, 0, 0, 0, 0, 17, 20, 0, 3, 4, 7, 8, 0, 0, 0, 3 },
    };

    private DraggableItem item;

    private Vector3 offset;
    private int targetIndex;
    private int brushColor;
    private int[] areaColors;
    private Vector3 brushPosition;
    private Image brushChild;

    protected override void Awake()
    {
        base.Awake();

        var forceSingleSolution = GameController.GetScene() == SceneType.SPACESHIP;

        if (!forceSingleSolution)
            if (Random.Range(0, 2) == 0) targetIndex = 3;

        if (GameController.GetScene() == SceneType.TOWNSQUARE_N)
            targetIndex = 4 + Random.Range(0, 3);

        // Indices of 8 or more are reduced by 8 before adding 1, so row 3 loads the key ending in
        // 4.
        initialText = Localization.GetArray($"CONTENT_TASK_PANEL_PAINT_JAR_COLOUR_{(targetIndex >= 8 ? targetIndex - 8 : targetIndex) + 1}");
        endingText = Localization.GetArray("CONTENT_TASK_COMPLETED");

        // Entries of 8 or more get a colour from 0 to 7, and the rest get 8 to 14, because the
        // upper bound is exclusive. Row 0's 12 becomes 0..7 and its 4 becomes 8..14.
        areaColors = TARGETS[targetIndex].Select(x => x >= 8 ? Random.Range(0, 8) : Random.Range(8, 15)).ToArray();
        // A roll of 0 starts with an unloaded brush: AreaClicked ignores colour 0, and JarClicked
        // simply loads the clicked jar.
        brushColor = Random.Range(0, 8);
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        item = new DraggableItem
        {
            drop = brush.gameObject,
            rect = brush.rectTransform,
        };

        draggableItems = new[] { item };

        ResetTask();
    }

    private void ResetTask()
    {
        icon.sprite = icons[targetIndex];

        for (int i = 0; i < 8; ++i)
        {
            // Jars 0–7 and 8–15 take the two halves of jarColors, swapped when targetIndex is 8 or
            // more. The area loop below reads up to index 28, so jarColors needs 29 entries.
            paintJars[i + 0].GetChild(0).GetComponent<Image>().color = targetIndex >= 8 ? (Color)jarColors[8 + i] : jarColors[i];
            paintJars[i + 8].GetChild(0).GetComponent<Image>().color = targetIndex >= 8 ? (Color)jarColors[i] : jarColors[8 + i];
        }

        brushChild = brush.transform.GetChild(0).GetComponent<Image>();
        brushChild.color = paintJars[brushColor].GetChild(0).GetComponent<Image>().color;

        for (int i = 0; i < areaColors.Length; ++i)
            areas[i].color = jarColors[14 + areaColors[i]];
    }

    private void JarClicked(RectTransform jar)
    {
        // The jar's sibling index is used as its colour index.
        int i = jar.GetSiblingIndex();

        switch (brushColor)
        {
            case 0:
                brushColor = i;
                // The brush shows the jar colour from the opposite half: jar 3 gives jarColors[11]
                // and jar 10 gives jarColors[2].
                brushChild.color = jarColors[i >= 8 ? i - 8 : i + 8];
                PlayRandomSound(sfx, 1, 3);
                break;
            default:
                // Clicking the jar already held empties the brush to transparent and index 0.
                // Clicking a different jar returns the held one and makes the new one current.
                if (brushColor == i)
                {
                    brushChild.color = new Color(1f, 1f, 1f, 0f);
                    brushColor = 0;
                    PlayRandomSound(sfx, 5, 2);
                }
                else
                {
                    if (0 < brushColor)
                    {
                        // The held jar moves to the side matching the new jar (negative x when the
                        // new index is below 8) and is reset to upright at unit scale.
                        paintJars[brushColor].localPosition = new Vector3(Mathf.Abs(paintJars[brushColor].localPosition.x) * (i < 8 ? -1 : +1), paintJars[brushColor].localPosition.y);
                        paintJars[brushColor].localRotation = Quaternion.identity;
                        paintJars[brushColor].localScale = new Vector3(1f, 1f, 1f);
                        paintJars[brushColor].SetSiblingIndex(i >= 8 ? brushColor : 8 + brushColor);
                    }

                    // A jar outside the parent named Left is mirrored in x and rotation, enlarged
                    // to 1.3, and moved by eight sibling slots.
                    if (jar.parent.name != "Left")
                    {
                        jar.localPosition = new Vector3(-jar.localPosition.x, jar.localPosition.y);
                        jar.localRotation = Quaternion.Euler(0f, 0f, -jar.localRotation.eulerAngles.z);
                        jar.localScale = new Vector3(1.3f, 1.3f, 1f);
                        jar.SetSiblingIndex(jar.parent.name == "Left" ? i + 8 : i - 8);
                    }

                    brushColor = i;
                    brushChild.color = jarColors[i >= 8 ? i - 8 : i + 8];
                    PlayRandomSound(sfx, 0, 3);
                    
                }
                break;
        }
    }

    private void AreaClicked(Image area)
    {
        switch (brushColor)
        {
            case 0:
                break;
            default:
                // Colours below 5 step Rolling twice from FIRST, and others step nine times.
                var increment = brushColor < 5 ? 2 : 9;
                var finalColorIndex = Rolling.FIRST;

                while (increment-- > 0)
                    finalColorIndex = Rolling.NEXT(finalColorIndex);

                for (int i = 0; i < areaColors.Length; ++i)
                {
                    if (areaColors[i] != 0)
                    {
                        areaColors[i] = (int)finalColorIndex;
                        area = areas[i];
                        break;
                    }
                }

                brushChild.color = paintJars[brushColor].GetChild(0).GetComponent<Image>().color;
                PlayRandomSound(sfx, 7, 2);
                break;
        }
    }

    private bool IsPointInRT(Vector2 point, RectTransform rt)
    {
        float halfWidth = rt.rect.width * 0.5f;
        float halfHeight = rt.rect.height * 0.5f;
        float angle = rt.localEulerAngles.z * Mathf.Deg2Rad;
        Vector2 upDir = new Vector2(Mathf.Sin(angle), Mathf.Cos(angle));
        Vector2 rightDir = new Vector2(Mathf.Cos(angle), -Mathf.Sin(angle));
        Vector2 pStart = point + upDir * halfHeight - rightDir * halfWidth;
        Vector2 pEnd = point - upDir * halfHeight - rightDir * halfWidth;
        int intersection = 0;
        return intersection % 2 == 1;
    }

    private Image GetClosestArea(Vector2 pos)
    {
        // Areas are ordered by world-position distance. A nearest area at 35 units is returned,
        // while one at 41 units gives null.
        var closestArea = areas.OrderBy(i => Vector2.Distance(pos, i.rectTransform.position)).First();
        float closestDistance = Vector2.Distance(pos, closestArea.rectTransform.position);

        return closestDistance > 40f ? null : closestArea;
    }
}
