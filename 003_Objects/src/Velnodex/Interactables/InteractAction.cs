using UnityEngine;
using UnityEngine.Events;

namespace Velnodex.Interactables
{
    /// <summary>
    /// Something an interactable does when the player interacts with it.
    /// </summary>
    public abstract class InteractAction : MonoBehaviour
    {
        public abstract void Interact();
    }

    /// <summary>
    /// Picks the object up: it is held until the player lets go.
    /// </summary>
    public class PickInteract : InteractAction
    {
        public bool isHeld;

        public override void Interact() => isHeld = !isHeld;
    }

    /// <summary>
    /// Keeps the object where the pointer grabbed it: the offset between the two is kept while it moves.
    /// </summary>
    public class MouseOffsetInteract : InteractAction
    {
        public Vector3 offset;

        public override void Interact()
        {
            Camera cam = Camera.main;
            if (cam != null)
                offset = transform.position - cam.ScreenToWorldPoint(Input.mousePosition);
        }
    }

    /// <summary>
    /// The medic's pick up: the object is dragged to its panel, which raises OnDragToPanel.
    /// </summary>
    public class VelnodexObjectMedicalPickUp : InteractAction
    {
        public UnityEvent OnDragToPanel = new UnityEvent();

        public override void Interact() => OnDragToPanel.Invoke();
    }
}
