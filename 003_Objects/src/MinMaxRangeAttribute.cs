/*
 * Carries a field's lower and upper limits, given minimum first, then maximum.
 */
using UnityEngine;

public class MinMaxRangeAttribute : PropertyAttribute
{
    public float maxLimit;
    public float minLimit;

    public MinMaxRangeAttribute(float _minLimit, float _maxLimit)
    {
        minLimit = _minLimit;
        maxLimit = _maxLimit;
    }
}
