/*
 * Data-free marker attribute; its type alone tags the field.
 */
using UnityEngine;

public class PositiveValueOnlyAttribute : PropertyAttribute
{

}
