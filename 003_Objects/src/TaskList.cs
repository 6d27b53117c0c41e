using UnityEngine;

/// <summary>The HUD's task list: whether it is open, and whether it shows any task.</summary>
public class TaskList : MonoBehaviour
{
    [SerializeField] private GameObject content;

    /// <summary>Whether the list is open.</summary>
    public bool IsShowing => content != null ? content.activeInHierarchy : isActiveAndEnabled;

    /// <summary>Whether the list shows any task.</summary>
    public bool AreTasksShowing => (content != null ? content.transform : transform).childCount > 0;
}
