using UnityEngine;

namespace APIs.DragAndDrop
{
    /// <summary>
    /// Marks a drop slot that stands for a player.
    /// </summary>
    public class DropPlayer : MonoBehaviour
    {
    }
}
