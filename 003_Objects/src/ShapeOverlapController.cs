using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A cleaning tool's head: finds the stain its collider overlaps, and holds the tool's images (the
/// heavy clean shown while scrubbing, the normal ones at rest).
/// </summary>
[RequireComponent(typeof(Collider2D))]
public class ShapeOverlapController : MonoBehaviour
{
    /// <summary>The tool's image while it scrubs a stain.</summary>
    public Sprite heavyClean;

    /// <summary>The tool's images at rest, from wet to dry.</summary>
    public Sprite[] normalMopTextures = new Sprite[0];

    private readonly List<Collider2D> overlaps = new List<Collider2D>();

    /// <summary>The stain (a shown object with a StainObject) the head overlaps now; null when none does.</summary>
    public GameObject CheckCleanCompletion()
    {
        Collider2D head = GetComponent<Collider2D>();
        if (head == null || !head.enabled)
            return null;
        head.OverlapCollider(new ContactFilter2D { useTriggers = true }, overlaps);
        foreach (Collider2D other in overlaps)
        {
            if (other != null && other.enabled && other.gameObject.activeInHierarchy && other.GetComponent<StainObject>() != null)
                return other.gameObject;
        }
        return null;
    }
}
