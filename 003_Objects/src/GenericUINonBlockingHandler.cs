/*
 * Offers the same close and animation-event hooks as GenericUIHandler, without touching any shared
 * panel counters.
 */
using UnityEngine;

public class GenericUINonBlockingHandler : MonoBehaviour
{
    public void ClosePanel() => AnimationEvent_PanelNonInteractable();
    public void AnimationEvent_PanelNonInteractable() => gameObject.GetComponent<CanvasGroup>().interactable = false;
    public void AnimationEvent_DisablePanel() => gameObject.SetActive(false);
}
