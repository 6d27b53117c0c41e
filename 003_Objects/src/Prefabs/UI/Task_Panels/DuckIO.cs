using UnityEngine;

namespace Prefabs.UI.Task_Panels
{
    /// <summary>A duck target that stays on the playfield for its remaining time, then leaves.</summary>
    public class DuckIO : MonoBehaviour
    {
        /// <summary>Seconds the duck stays.</summary>
        [SerializeField] private float remainingTime = 10f;

        public float RemainingTime => remainingTime;

        public void AddRemainingTime(int seconds) => remainingTime += seconds;

        private void Update()
        {
            remainingTime -= Time.deltaTime;
            if (remainingTime <= 0f)
                gameObject.SetActive(false);
        }
    }
}
