using Networking;
using UnityEngine;

namespace Utilities
{
    /// <summary>
    /// A step counter on an object: its owner counts localTimer up while it runs and mirrors it in
    /// networkTimer for the other clients.
    /// </summary>
    public class SmartTimer : MonoBehaviour
    {
        [SerializeField] private bool runOnStart = true;

        public int localTimer;

        public readonly NetworkVariable<int> networkTimer = new NetworkVariable<int>();

        public bool IsRunningTimer { get; private set; }

        private void Start()
        {
            if (runOnStart) StartTimer();
        }

        public void StartTimer() => IsRunningTimer = true;

        public void StopTimer() => IsRunningTimer = false;

        /// <summary>Counts again from zero.</summary>
        public void ResetTimer()
        {
            localTimer = 0;
            networkTimer.Value = 0;
        }
    }
}
