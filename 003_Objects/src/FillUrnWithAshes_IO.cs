/*
 * Runs an ash-shoveling task: the player drags a shovel, loads it by touching the pickup area with
 * its tip, and unloads it over the drop area. Touching the drop area while loaded snaps the shovel
 * back to its rest position and arms a frame countdown. SwingShovel counts that down while the
 * shovel reports being above the drop area, and at zero it starts the drop animation coroutine.
 * After 1.25 s, that coroutine reveals the next ash stage. The task completes once activeAshes
 * reaches ashStages.Length - 1.
 */
using System.Collections;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;

public class FillUrnWithAshes_IO : DraggableTaskPanel
{
    [SerializeField] private GameObject shovel;
    [SerializeField] private GameObject shovelTip;
    [SerializeField] private PolygonCollider2D ashPickupArea;
    [SerializeField] private PolygonCollider2D ashDropArea;
    [SerializeField] private Image[] ashStages;
    [SerializeField] private SfxGroup sfx;
    
    private DraggableItem shovelItem;
    private float swingDelay;
    private bool shovelHasCoal;
    private Vector3 shovelPos;
    
    private int activeAshes;
    /// <summary>
    /// The number of frames SwingShovel waits after a loaded shovel touches the drop area; for
    /// example, with 30, the swing fires on the 30th frame spent above the drop area.
    /// </summary>
    [SerializeField] private int transitionFrames;
    private bool inAnimation;

    protected override void Awake()
    {
        base.Awake();
        
        shovel.AddComponent<NoRaycastImageComponent>();

        foreach (Image image in ashStages)
        {
            image.gameObject.AddComponent<NoRaycastImageComponent>();
            image.enabled = false;
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        
        draggableItems = new DraggableItem[1];
        
        shovel.AddComponent<DraggableItem>().Init(draggableAreaImage, warningIndicatorImage, this, mAnimator);
        shovelItem = shovel.GetComponent<DraggableItem>();
        draggableItems[0] = shovel.GetComponent<DraggableItem>();
        // The rest position captured here is where the shovel snaps back when its load reaches the
        // drop area.
        shovelPos = shovel.transform.localPosition;
        
        simpleDepth.SetTargetTransform(simpleDepthTransform);
    }

    private void OnDisable()
    {
        if (IsParticipating())
        {
            KickPlayer();
        }
    }

    private void Update()
    {
        // The shovel follows the canvas pointer only while it is captured and is over neither the
        // drop area nor the warning indicator.
        if (shovelItem.Inited && shovelItem.IsAboveDropArea == false && shovelItem.IsCaptured && shovelItem.IsOverWarningIndicator == false)
        {
            var point = TaskUtils.GetCanvasMousePosition(canvas);
            shovel.transform.position = point;
        }
        if (!shovelHasCoal && ashPickupArea.OverlapPoint(shovelTip.transform.position))
        {
            shovelHasCoal = true;
        }
        if (shovelHasCoal && ashDropArea.OverlapPoint(shovelTip.transform.position))
        {
            swingDelay = transitionFrames;
            shovel.transform.localPosition = shovelPos;
        }
        
        SwingShovel();
    }

    private void SwingShovel()
    {
        if (shovelItem.IsAboveDropArea == false)
        {
            return;
        }
        
        swingDelay = swingDelay - 1;
        
        // Only the frame on which the count hits exactly zero fires the drop.
        if (swingDelay == 0)
        {
            mAnimator.SetTrigger("coalDrop");
            
            // A drop that starts while the previous one is still running stops it and resets all
            // ash stages and the counter to zero.
            if (inAnimation)
            {
                StopAllCoroutines();
                activeAshes = 0;
                foreach (Image image in ashStages) image.enabled = false;
            }
            
            inAnimation = true;
            StartCoroutine(DropAnimation());
            shovelHasCoal = false;
        }
    }
    
    private void CheckWin()
    {
        // With four stages, the third drop sets activeAshes to 3 and completes the task; the drops
        // never enable the last image.
        if (activeAshes >= ashStages.Length - 1)
        {
            SetSolutionState(SolutionState.TaskCompleted);
        }
    }

    private IEnumerator DropAnimation()
    {
        yield return new WaitForSeconds(0.75f);
        
        sfx.PlayRandom();

        yield return new WaitForSeconds(0.5f);

        // Advances one ash stage per drop if swingDelay is still 0, hiding all but the newest
        // stage.
        if (swingDelay == 0)
        {
            if (activeAshes < ashStages.Length - 1)
            {
                ashStages[activeAshes].enabled = true;
                activeAshes = activeAshes + 1;
                CheckWin();
            }
            
            // Leaves only the newest stage visible; for example, when activeAshes goes from 1 to
            // 2, stage 1 stays shown and stage 0 is hidden.
            for (int i = 0; i < ashStages.Length; i++)
            {
                if (i != activeAshes - 1)
                {
                    ashStages[i].enabled = false;
                }
            }

            yield return new WaitForSeconds(0.15f);
        }
        
        // Clearing this lets the next drop start without resetting the stages.
        inAnimation = false;
    }
}
