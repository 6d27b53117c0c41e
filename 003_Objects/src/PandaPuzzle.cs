using UnityEngine;

/// <summary>The temple's puzzle: it is solved once the idol has been swapped.</summary>
public class PandaPuzzle : MonoBehaviour
{
    /// <summary>The real idol was swapped for the fake one.</summary>
    public bool idolSwapped;
}
