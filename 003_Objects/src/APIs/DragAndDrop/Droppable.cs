/*
 * Tracks which drop target the pointer is over through one static slot that all instances share.
 * Entering a target sets the slot and leaving a target clears it. When a drag ends, Draggable
 * reads that slot and adds itself to the target's currentlyHolding list.
 */
using APIs.DragAndDrop.Objects;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace APIs.DragAndDrop
{
    public class Droppable : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        public static Droppable CurrentlyHovering = null;
        public static bool IsCurrentlyHovering = false;

        //The drop settings for this droppable
        public DropSettings dropSettings;
        //The dragged objects held
        [HideInInspector] public List<Draggable> currentlyHolding = new List<Draggable>();

        public void OnPointerEnter(PointerEventData eventData)
        {
            IsCurrentlyHovering = true;
            CurrentlyHovering = this;
        }
        public void OnPointerExit(PointerEventData eventData)
        {
            IsCurrentlyHovering = false;
            CurrentlyHovering = null;
        }
    }
}
