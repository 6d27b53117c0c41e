/*
 * Data-free marker attribute that may only be placed on fields.
 */
using UnityEngine;

[System.AttributeUsage(System.AttributeTargets.Field)]
public class SearchableEnumAttribute : PropertyAttribute
{
    public SearchableEnumAttribute()
    {
    }
}
