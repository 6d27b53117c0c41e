using Prefabs.UI.Task_Panels.Common;
using UnityEngine;

/// <summary>A statue in the temple: the task panel it opens.</summary>
public class PandaStatue : MonoBehaviour
{
    public TaskPanel panel;
}
