using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Objects.UI
{
    public partial class PlayerRow
    {
        /// <summary>A move from the row: the selection goes to the row's selectable in that direction (the row above or below).</summary>
        public void OnMove(AxisEventData eventData)
        {
            Selectable own = GetComponent<Selectable>();
            if (own == null)
                return;
            Selectable next = eventData.moveVector.y > 0f ? own.FindSelectableOnUp()
                : eventData.moveVector.y < 0f ? own.FindSelectableOnDown()
                : eventData.moveVector.x > 0f ? own.FindSelectableOnRight() : own.FindSelectableOnLeft();
            if (next != null && EventSystem.current != null)
                EventSystem.current.SetSelectedGameObject(next.gameObject);
        }
    }
}
