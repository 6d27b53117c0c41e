using UnityEngine;

/// <summary>The archive entry as the panel reads it: its pass, and whether it is selected (its highlight shows).</summary>
public partial class BattlePassArchiveHandler
{
    public FlightPass FlightPass { get; set; }

    private bool selected;

    public bool IsSelected() => selected;

    public void Selected(bool value)
    {
        selected = value;
        if (highlight != null)
            highlight.gameObject.SetActive(value);
    }
}
