using UnityEngine;

namespace APIs.DragAndDrop
{
    /// <summary>
    /// A piece on the table that lights up while it can be touched.
    /// </summary>
    public class TouchableEntityPiece : MonoBehaviour
    {
        public bool IsHighlighted { get; private set; }

        public void Highlight(bool on) => IsHighlighted = on;
    }
}
