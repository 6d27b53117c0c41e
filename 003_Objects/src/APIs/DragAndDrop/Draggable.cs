using APIs.DragAndDrop.Objects;
using UnityEngine;
using UnityEngine.EventSystems;


namespace APIs.DragAndDrop
{
    /// <summary>
    /// Only one Draggable can be dragged at a time, because CurrentlyDragging and
    /// IsCurrentlyDragging are static and shared.
    /// </summary>
    public class Draggable : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public static Draggable CurrentlyDragging = null;
        public static bool IsCurrentlyDragging = false;

        private Droppable beingHeld = null;
        private bool isBeingHeld = false;
        //The drag settings for this draggable
        public DragSettings dragSettings;

        private Vector3 initialPosition;
        private bool isLocked;
        private CanvasGroup canvasGroup;

        private void Start()
        {
            isLocked = false;
            // The home position is captured once in Start, so moving the object later does not
            // change where it springs back to.
            initialPosition = transform.position;
            canvasGroup = this.GetComponent<CanvasGroup>();
        }

        private void FixedUpdate()
        {
            if (isLocked) return;
            // Each physics step eases the object 25% of the remaining distance back home while it
            // is not held. A gap of 100 units becomes 75 after one step. An accepted drop stays
            // in its slot. It reads and writes world position.
            if(!isBeingHeld && beingHeld == null) transform.position = Vector3.Lerp(transform.position, initialPosition, 0.25f);
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            //Avoid if it's locked
            if (isLocked) return;
            beingHeld = null;
            isBeingHeld = true;
            IsCurrentlyDragging = true;
            CurrentlyDragging = this;
            this.canvasGroup.alpha = 0.5f;
        }


        public void OnDrag(PointerEventData eventData)
        {
            if (isLocked) return;
            this.transform.position = eventData.position;
            // Raycasts are turned off while dragging so the pointer reaches the Droppable
            // underneath and fires its enter and exit events.
            this.canvasGroup.blocksRaycasts = false;
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (isLocked) return;
            FinalizeDragAndDrop();
            this.canvasGroup.blocksRaycasts = true;
        }

        private void FinalizeDragAndDrop()
        {
            //If there is at least 1 thing there, check if it's droppable
            if (Droppable.IsCurrentlyHovering)
            {
                bool checkTagList = false;

                // A drop is accepted when any tag of the hovered slot is "Anything" or equals this
                // object's Unity tag.
                foreach (var tag in Droppable.CurrentlyHovering.dropSettings.tags)
                {
                    if (tag == "Anything" || tag == this.tag)
                    {
                        checkTagList = true;
                    }
                }
                if (checkTagList)
                {
                    //If this DraggableObject has a DragAndDrop script attached, save it as well
                    if (this.GetComponent<DraggableObject>())
                    {
                        this.GetComponent<DraggableObject>().lastDropSettings = Droppable.CurrentlyHovering.dropSettings;
                        //If this droppable is a DropPlayer, set the variable accordingly
                        if (Droppable.CurrentlyHovering.GetComponent<DropPlayer>())this.GetComponent<DraggableObject>().lastDroppedPlayer = Droppable.CurrentlyHovering.GetComponent<DropPlayer>();
                    }

                    //Drop the object inside the slot if dropOnExactPosition is set to true, otherwise drop it in a random position around the slot
                    if (Droppable.CurrentlyHovering.dropSettings.dragAndDropSettings.dropOnExactPosition)
                    {
                        this.transform.position = Droppable.CurrentlyHovering.GetComponent<RectTransform>().position;
                    }
                    else
                    {
                        // Calculate the RectTransform of the Droppable object
                        RectTransform droppableRectTransform = Droppable.CurrentlyHovering.GetComponent<RectTransform>();
                        Rect droppableRect = droppableRectTransform.rect;

                        // Calculate a random position within the RectTransform boundaries
                        float randomX = Random.Range(-droppableRect.width / 2f, droppableRect.width / 2f);
                        // The offset is taken in the slot's local rect space and then transformed
                        // to world, so it follows the slot's scale and rotation.
                        float randomY = Random.Range(-droppableRect.height / 2f, droppableRect.height / 2f);
                        Vector3 randomDropPosition = droppableRectTransform.TransformPoint(new Vector3(randomX, randomY, 0f));

                        // Set the position of the Draggable object to the random position
                        this.transform.position = randomDropPosition;
                    }

                    beingHeld = Droppable.CurrentlyHovering;
                    // The item is added without a duplicate check and is never removed here.
                    // Dragging it into the same slot again adds it again.
                    beingHeld.currentlyHolding.Add(this);
                }
                else
                {
                    //Tags do not match - return to initial position
                    this.transform.position = initialPosition;
                }
            }
            else
            {
                //Droppable is not here - return to initial position
                this.transform.position = initialPosition;
            }

            // The alpha is restored through the static reference, which points to this object
            // after OnBeginDrag.
            if (Draggable.CurrentlyDragging != null) Draggable.CurrentlyDragging.canvasGroup.alpha = 1f;
            Draggable.CurrentlyDragging = null;
            isBeingHeld = false;
            IsCurrentlyDragging = false;
        }
    }
}
