using UnityEngine.UI;

public partial class KnockNote
{
    /// <summary>The note's bars, lit when the note is played.</summary>
    public Image[] bars = new Image[0];

    /// <summary>Set once the player played the note.</summary>
    public bool isComplete;
}
