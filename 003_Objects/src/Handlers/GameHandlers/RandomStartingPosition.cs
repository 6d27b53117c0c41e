/*
 * A Unity component that exposes its Inspector-set location string through the read-only
 * roomLocation property.
 */
namespace Handlers.GameHandlers {
    public class RandomStartingPosition : UnityEngine.MonoBehaviour {
        [UnityEngine.SerializeField]
        private string location;

        public string roomLocation { get { return location; } }
    }
}
