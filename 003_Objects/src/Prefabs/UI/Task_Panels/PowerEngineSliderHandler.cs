/*
 * Forwards a pointer press on this object to PowerEngines_IO.ChangeHolding, passing this
 * GameObject as the held slider.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Prefabs.UI.Task_Panels
{
    public class PowerEngineSliderHandler : MonoBehaviour, IPointerDownHandler
    {
        [SerializeField]
        PowerEngines_IO parentScript;


        public void OnPointerDown(PointerEventData eventData)
        {
            parentScript.ChangeHolding(gameObject);
        }
    }
}
