using UnityEngine;

namespace Prefabs.UI.Task_Panels.Common;

public abstract partial class TaskPanel
{
    /// <summary>The canvas the panel is drawn on.</summary>
    protected Canvas canvas => GetComponentInParent<Canvas>();
}
