/*
 * Tag lookups on a 2D collider's NetworkTags component: a null collider or a missing component
 * reads as having no tag and makes removal do nothing.
 */
using UnityEngine;

/// <summary>The network tags of a collider's object.</summary>
public static partial class Extensions
{
    public static bool HasTag(this Collider2D collider, string tag)
    {
        NetworkTags tags = collider != null ? collider.GetComponent<NetworkTags>() : null;
        return tags != null && tags.Tags.Contains(tag);
    }

    public static void RemoveTag(this Collider2D collider, string tag)
    {
        NetworkTags tags = collider != null ? collider.GetComponent<NetworkTags>() : null;
        if (tags != null)
            tags.Tags.Remove(tag);
    }
}
