/*
 * Forwards pointer events on a spawned duck to its ShootDuck_IO: entering or pressing makes this
 * duck the active target, and leaving clears it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Prefabs.UI.Task_Panels
{
    public class DuckHandler : MonoBehaviour, IPointerDownHandler, IPointerExitHandler, IPointerEnterHandler
    {
        private ShootDuck_IO parentScript;
        public float createdScale;

        /// <summary>
        /// Called right after the duck is instantiated; parentScript stays null until then, and
        /// every pointer handler calls through it.
        /// </summary>
        public void Setup(ShootDuck_IO _parentScript, Canvas _parentCanvas)
            => parentScript = _parentScript;

        /// <summary>A press (a touch, with no hover before it) makes the duck the target too.</summary>
        public void OnPointerDown(PointerEventData eventData)
            => parentScript.ActivateTarget(gameObject);

        public void OnPointerEnter(PointerEventData eventData)
            => parentScript.ActivateTarget(gameObject);

        public void OnPointerExit(PointerEventData eventData)
            => parentScript.DeactivateTarget();
    }
}
