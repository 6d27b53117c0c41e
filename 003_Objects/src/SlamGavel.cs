/*
 * Counts gavel slams. The gavel is dragged, and Update registers a slam when its tip is within 1.5
 * units of the pad while the left button is held, at most once per 0.3 s of real time. ClickGavel
 * then picks the sound and advances hitCount.
 */
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;

public class SlamGavel : DraggableTaskPanel
{
    [SerializeField] private Sprite[] gavelSprites;
    [SerializeField] private Image gavelImage;
    [SerializeField] private RectTransform gavelTip;
    [SerializeField] private RectTransform gavelPad;

    [SerializeField] private SfxGroup sfx;

    private DraggableItem gavel;
    
    private float lastClick;
    private int hitCount;

    protected override void Awake()
    {
        base.Awake();

        gavel = new DraggableItem(gavelImage);

        setupDraggableItem(gavel, gavelImage.rectTransform, clickSpotBoundries);

        addDragToClickPosition(gavelImage.rectTransform, gavel);
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // Resetting hitCount means a reopened panel needs five new slams.
        lastClick = 0;
        hitCount = 0;
    }

    private void OnDisable()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Dropping the gavel below anchored y 200 puts it back at (608, 322) and clears the
        // cooldown.
        if (gavelImage.rectTransform.anchoredPosition.y < 200f)
        {
            lastClick = 0;
            gavelImage.rectTransform.anchoredPosition = new Vector2(608f, 322f);
        }

        if (Vector2.Distance(gavelTip.position, gavelPad.position) < 1.5f && Time.realtimeSinceStartup > lastClick + 0.3f && Input.GetMouseButton(0))
        {
            lastClick = Time.realtimeSinceStartup;
            ClickGavel();
        }
    }

    public void ClickGavel()
    {
        // Sound order by hitCount: 0 plays Slam1, 1 Slam2, 2 Slam3, 3 Slam1, and 4 takes this
        // Slam3 branch.
        if ((hitCount % 5) == 4)
        {
            sfx.Play("Slam3");
        }
        else
        {
            switch (hitCount % 3)
            {
                case 0:
                    sfx.Play("Slam1");
                    break;
                case 1:
                    sfx.Play("Slam2");
                    break;
                case 2:
                    sfx.Play("Slam3");
                    break;
            }
        }

        hitCount++;
        // The fifth slam (its own sound) brings the court to order: the task is done.
        if (hitCount == 5)
            CompleteTask();
    }
}
