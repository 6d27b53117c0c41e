using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;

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

    /// <summary>The report fades in with its boxes unticked.</summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        fadeIn.enabled = true;
        counter = 0;
        foreach (GameObject box in boxes)
            box.GetComponent<Image>().color = Color.white;
    }

    /// <summary>A box clicked is ticked (dimmed), once; the last one ticked, the check sounds and the report is submitted: the task is done.</summary>
    public void Clicked(int boxIndex)
    {
        Image box = boxes[boxIndex].GetComponent<Image>();
        if (box.color != Color.white)
            return;
        box.color = new Color(1, 1, 1, 0.3764706f);
        if (++counter < boxes.Length)
            return;
        audioSource.PlayOneShot(check);
        CompleteTask();
    }
}
