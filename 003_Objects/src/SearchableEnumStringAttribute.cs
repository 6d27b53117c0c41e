using UnityEngine;

/// <summary>
/// Lets a string field be picked from the names of enumType.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Field)]
public class SearchableEnumStringAttribute : PropertyAttribute
{
    public System.Type enumType;
    public SearchableEnumStringAttribute()
    {
    }
    public SearchableEnumStringAttribute(System.Type enumType) => this.enumType = enumType;
}
