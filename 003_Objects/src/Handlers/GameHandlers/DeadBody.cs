using UnityEngine;
using UnityEngine.Events;

namespace Handlers.GameHandlers
{
    /// <summary>
    /// A dead body's trigger: onExit is raised when the local player walks away from it.
    /// </summary>
    public class DeadBody : MonoBehaviour
    {
        public UnityEvent onExit = new UnityEvent();

        private void OnTriggerExit2D(Collider2D other)
        {
            var entity = other.GetComponentInParent<PlayerHandlers.PlayableEntity>();
            if (entity != null && entity.IsLocal) onExit?.Invoke();
        }
    }
}
