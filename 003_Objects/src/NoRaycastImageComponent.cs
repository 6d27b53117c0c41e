using UnityEngine;
using UnityEngine.UI;

/// <summary>Put on a UI object so its graphic no longer catches the pointer (the panel handles it instead).</summary>
public class NoRaycastImageComponent : MonoBehaviour
{
    private void Awake()
    {
        if (TryGetComponent(out Graphic graphic))
            graphic.raycastTarget = false;
    }
}
