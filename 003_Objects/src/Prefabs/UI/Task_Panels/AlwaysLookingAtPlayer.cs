using UnityEngine;

namespace Prefabs.UI.Task_Panels
{
    /// <summary>A body (such as a planet) that keeps the same face to the player, turned round as a task progresses.</summary>
    public class AlwaysLookingAtPlayer : MonoBehaviour
    {
        /// <summary>Turns the body by the share of a full turn (0 to 1) the progress gives.</summary>
        public void Rotate(float progress) => transform.localEulerAngles = new Vector3(0f, 0f, -360f * Mathf.Clamp01(progress));
    }
}
