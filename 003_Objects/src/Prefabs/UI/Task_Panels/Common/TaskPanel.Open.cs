using UnityEngine;

namespace Prefabs.UI.Task_Panels.Common;

public abstract partial class TaskPanel
{
    private GameObject correspondentObject;

    /// <summary>The object the panel stands for (the one that opened it; the panel's own by default).</summary>
    public GameObject CorrespondentObject
    {
        get => correspondentObject != null ? correspondentObject : gameObject;
        set => correspondentObject = value;
    }

    /// <summary>The panel opens (its object is shown).</summary>
    public void Open() => gameObject.SetActive(true);
}
