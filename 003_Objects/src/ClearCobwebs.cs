/*
 * Runs a duster task. Each frame, the duster head's world position is tested against every
 * cobweb's rectangle, and while a drag is active each web it touches is asked to clear one stage.
 * A hit switches the duster to its second sprite and plays a sound at most once every 0.1 seconds.
 * Once every web reports Cleared, the parent task is completed, and Cobweb limits its own stages
 * and calls back PlayClearSFX.
 */
using System.Linq;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ClearCobwebs : DraggableTaskPanel
{
        [SerializeField] private Cobweb[] webs;
        [SerializeField] SfxGroup sfx;

        [SerializeField] private RectTransform dusterHead;
        [SerializeField] private Image dusterImg;
        [SerializeField] private Sprite[] dusterSprites;
        
        private DraggableItem duster;
        private Vector3 dusterPos;
        private float lastDust;

        protected override void Awake()
        {
                base.Awake();

                // The duster is the DraggableItem on dragFolder, and starting to drag it plays the
                // clearing sound.
                duster = dragFolder.GetComponent<DraggableItem>();
                EventTrigger dusterTrigger = duster.gameObject.AddComponent<EventTrigger>();
                
                EventTrigger.Entry pickUp = new EventTrigger.Entry();
                pickUp.eventID = EventTriggerType.BeginDrag;
                pickUp.callback.AddListener((eventData) => { PlayClearSFX(); });
                
                dusterTrigger.triggers.Add(pickUp);
        }

        protected override void OnEnable()
        {
                base.OnEnable();
                dusterPos = dragFolder.transform.position;
                dusterPos.z = 0f;
        }

        private void OnDisable()
        {
                // Puts the duster back on its first sprite so a reopened panel starts plain.
                dusterImg.sprite = dusterSprites[0];
        }
        
        void Update()
        {
                dusterPos = dusterHead.position;
                dusterPos.z = 0f;

                for (int i = 0; i < webs.Length; i++)
                {
                        // Webs are cleared only while dragging, so a duster resting over a web
                        // does nothing.
                        if (PointContainedByRect(webs[i].GetComponent<RectTransform>(), dusterPos) && !webs[i].Cleared && isDragging)
                        {
                                // lastDust limits the sprite change and sound to one per 0.1 s,
                                // while ClearWeb is still called every frame and applies its own
                                // one-second limit.
                                if (Time.time - lastDust >= .1f)
                                {
                                        dusterImg.sprite = dusterSprites[1];
                                        PlayClearSFX();
                                        lastDust = Time.time;
                                }
                                webs[i].ClearWeb();
                        }
                }
                
                // Check all webs are cleared
                if (webs.All(x => x.Cleared == true))
                {
                        parentTaskPanelHandler.parentTask.isInteracting = false;
                        parentTaskPanelHandler.parentTask.Completed();
                }
        }
    
        /// <summary>
        /// Tests x and y against the box between the bottom-left and top-right world corners, edges
        /// included; for example, corners (0,0) and (100,50) contain (100,20) but not (101,20).
        /// </summary>
        private bool PointContainedByRect(RectTransform rect, Vector3 point) {
                Vector3[] corners = new Vector3[4];
                rect.GetWorldCorners(corners);
                
                var bottomLeft = corners[0];
                var topRight = corners[2];
                
                // Corners correspond to indices
                // 0: Bottom-left
                // 1: Top-left
                // 2: Top-right
                // 3: Bottom-right
                
                return !(point.x < bottomLeft.x || point.x > topRight.x || point.y < bottomLeft.y || point.y > topRight.y);
        }
        
        public void PlayClearSFX()
        {
                sfx.PlaySfx();
        }
}
