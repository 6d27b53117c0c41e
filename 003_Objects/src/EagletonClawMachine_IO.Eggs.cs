using UnityEngine;
using UnityEngine.UI;

public partial class EagletonClawMachine_IO
{
    /// <summary>
    /// Whether the candidate egg can be caught with the prize chosen so far: it carries a collider,
    /// and it shares the chosen prize's parent (any parent while none is chosen).
    /// </summary>
    private bool HasSameParentColliders(Image chosen, Image candidate, int chosenIndex, int candidateIndex)
    {
        if (candidate == null || candidate.GetComponent<Collider2D>() == null)
            return false;
        return chosen == null || chosenIndex == candidateIndex || chosen.transform.parent == candidate.transform.parent;
    }
}
