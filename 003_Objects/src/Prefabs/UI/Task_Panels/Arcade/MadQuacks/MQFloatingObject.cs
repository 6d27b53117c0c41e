/*
 * A moving object that, on each physics step, checks its image's scaled bounds against the
 * rectangle of the player collider's parent. If any side lies outside, it reports HitMapEdge with
 * its ID, then moves as an MQMovingObject does. It also carries a safe-area collider, an ID
 * assigned from outside, and a player-on flag that other code sets and reads.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Prefabs.UI.Task_Panels.Arcade.MadQuacks
{
    public partial class MQFloatingObject : MQMovingObject
    {
        [Header("Floating Object Refs")]
	    [SerializeField] protected Collider2D playerCollider;
        [SerializeField] protected Collider2D safeArea;
        
        public enum FloatingObjectEvents
        {
            HitMapEdge,
            HitRightSide
        }
        
        public event FloatingObjectEvent OnFloatingObjectEvent
        {
            add
            {
                if (onFloatingObjectEvent == null || !onFloatingObjectEvent.GetInvocationList().Contains(value))
                    onFloatingObjectEvent += value;
            }
            remove { onFloatingObjectEvent -= value; }
        }
        public delegate void FloatingObjectEvent(FloatingObjectEvents floatingObjectEvent, byte objectID);

        
        private FloatingObjectEvent onFloatingObjectEvent;
        private byte objectID;
        private bool isPlayerOn_;
        
        protected override void FixedUpdate()
        {
            RectTransform imageObjectRectTransform = imageObject.rectTransform;
            // The edge rectangle is read on every step: the parent's localPosition is its centre
            // and its sizeDelta gives its width and height.
            RectTransform quadrantsBorderContainerRectTransform = playerCollider.transform.parent.GetComponent<RectTransform>();

            // This halves the full scaled size. For example, a 100×50 image at scale 2 gives
            // half-extents of 100×50.
            Vector2 objectExtents = GetExtents2D() / 2;
            
            // Both rectangles are compared as local coordinates with no conversion between
            // parents. The event fires on every step while any side stays outside, not only on the
            // first.
            if (imageObjectRectTransform.localPosition.y + objectExtents.y >
                quadrantsBorderContainerRectTransform.localPosition.y + quadrantsBorderContainerRectTransform.sizeDelta.y/2 ||
                imageObjectRectTransform.localPosition.y - objectExtents.y <
                quadrantsBorderContainerRectTransform.localPosition.y -  quadrantsBorderContainerRectTransform.sizeDelta.y/2 ||
                imageObjectRectTransform.localPosition.x + objectExtents.x > 
                quadrantsBorderContainerRectTransform.localPosition.x + quadrantsBorderContainerRectTransform.sizeDelta.x/2 ||
                imageObjectRectTransform.localPosition.x - objectExtents.x < 
                quadrantsBorderContainerRectTransform.localPosition.x - quadrantsBorderContainerRectTransform.sizeDelta.x/2)
            {
                onFloatingObjectEvent?.Invoke(FloatingObjectEvents.HitMapEdge, objectID);
            }
            
            // Movement comes after the check, so the test uses the position from the end of the
            // previous step.
            base.UpdateMovement();
        }

        public Collider2D GetSafeArea() { return safeArea; }

        public void SetIsPlayerOn(bool isPlayerOn) { isPlayerOn_ = isPlayerOn; }
        public bool IsPlayerOn() { return isPlayerOn_; }
        
        public void SetID(byte objectID_) { objectID = objectID_; }

        public Vector2 GetExtents2D()
        {
            RectTransform rectTransform = imageObject.rectTransform;
            // Returns full width and height as sizeDelta times localScale. sizeDelta equals the
            // size only when the anchors don't stretch.
            return new Vector2(imageObject.gameObject.transform.localScale.x * rectTransform.sizeDelta.x, imageObject.gameObject.transform.localScale.y * rectTransform.sizeDelta.y);
        }
    }
}
