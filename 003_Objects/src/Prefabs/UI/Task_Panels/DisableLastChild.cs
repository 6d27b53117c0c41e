using UnityEngine;

namespace Prefabs.UI.Task_Panels
{
    /// <summary>Hides the object's last child whenever the object is shown (such as a slider's charge marker).</summary>
    public class DisableLastChild : MonoBehaviour
    {
        private void OnEnable()
        {
            if (transform.childCount > 0)
                transform.GetChild(transform.childCount - 1).gameObject.SetActive(false);
        }
    }
}
