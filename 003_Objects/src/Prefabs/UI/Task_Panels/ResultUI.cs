using UnityEngine;

namespace Prefabs.UI.Task_Panels
{
    /// <summary>A panel's result view, shown while the result is active.</summary>
    public class ResultUI : MonoBehaviour
    {
        /// <summary>Whether the result is shown.</summary>
        public bool activeResult;

        [SerializeField] private GameObject resultView;

        private void Update()
        {
            if (resultView != null && resultView.activeSelf != activeResult)
                resultView.SetActive(activeResult);
        }
    }
}
