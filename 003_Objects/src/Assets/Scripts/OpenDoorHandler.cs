using UnityEngine;
using UnityEngine.Events;

namespace Assets.Scripts
{
    /// <summary>
    /// A door that opens when triggered.
    /// </summary>
    public class OpenDoorHandler : MonoBehaviour
    {
        public UnityEvent onTriggered = new UnityEvent();

        public bool IsOpen { get; private set; }

        private void Awake() => onTriggered.AddListener(() => IsOpen = true);
    }
}
