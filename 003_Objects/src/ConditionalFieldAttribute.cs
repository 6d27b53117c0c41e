/*
 * Marks a field with the name of another property and an optional comparison value, both kept in
 * read-only private fields.
 */
using UnityEngine;

[System.AttributeUsage(System.AttributeTargets.Field, Inherited = true)]
public class ConditionalFieldAttribute : PropertyAttribute
{
    private readonly string _propertyToCheck;
    private readonly object _compareValue;
    public ConditionalFieldAttribute(string propertyToCheck, object compareValue = null)
    {
        _propertyToCheck = propertyToCheck;
        _compareValue = compareValue;
    }
}
