/*
 * Receives UI pointer press and release events but does nothing with them; subclasses override the
 * empty virtual hooks.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FartMobileButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
    #region Methods

    protected virtual void Start() {
    }

    public virtual void OnPointerDown(PointerEventData eventData) {
    }

    public virtual void OnPointerUp(PointerEventData eventData) {
    }

    #endregion
}
