/*
 * A Unity component whose Start and Update messages run no code.
 */
namespace Handlers.GameHandlers {
    public class MaskHandler : UnityEngine.MonoBehaviour {
        private void Start() {
        }

        private void Update() {
        }
    }
}
