using UnityEngine;

/// <summary>
/// enumType is never set by the constructor. Set it with a named argument, for example enumType =
/// typeof(SomeEnum).
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Field)]
public class SearchableEnumStringAttribute : PropertyAttribute
{
    public System.Type enumType;
    public SearchableEnumStringAttribute()
    {
    }
}
