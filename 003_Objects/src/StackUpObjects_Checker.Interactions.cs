using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The checker as a step panel's stack uses it: the elements stacked, and whether one lies on the stack.</summary>
public partial class StackUpObjects_Checker
{
    private SimpleInteractions_IO.InteractiveElement[] stackElements = new SimpleInteractions_IO.InteractiveElement[0];

    /// <summary>The checker takes the elements to stack: their colliders are the stackables.</summary>
    public void Init(SimpleInteractions_IO.InteractiveElement[] elements)
    {
        stackElements = elements;
        allStackableColliders = elements.Select(element => element.GetCollider()).Where(collider => collider != null).ToList();
    }

    /// <summary>
    /// Whether the element's piece lies on the stack: it touches the stack's entry line or another
    /// piece. The index is the element's place among those stacked (-1 when it is none of them).
    /// </summary>
    public bool CheckStack(Image element, out int index)
    {
        index = Array.FindIndex(stackElements, stacked => stacked.Element == element);
        if (index < 0)
            return false;
        Collider2D piece = stackElements[index].GetCollider();
        if (piece == null)
            return false;
        return (entryLine != null && piece.IsTouching(entryLine))
               || allStackableColliders.Any(other => other != piece && piece.IsTouching(other));
    }
}
