using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A piece of evidence on the gather panel: clicking it collects it (while enabled).
/// </summary>
[RequireComponent(typeof(Image))]
public class GatherEvidenceItem : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        if (enabled)
            GetComponentInParent<GatherEvidence>()?.CollectEvidence(GetComponent<Image>());
    }
}
