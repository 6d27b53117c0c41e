using Prefabs.UI.Task_Panels.Common;
using UnityEngine;

/// <summary>
/// Derives from TaskPanel, not DraggableTaskPanel, so nothing here is dragged.
/// </summary>
public class SubmitMedicalReport : TaskPanel
{
    [SerializeField]
    private GameObject[] boxes;

    [SerializeField]
    private AudioClip check;

    [SerializeField]
    private Animator fadeIn;

    /// <summary>
    /// Starts at zero.
    /// </summary>
    private int counter;
}
