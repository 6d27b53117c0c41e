using System;

/// <summary>A range between two bounds, both included.</summary>
[Serializable]
public struct Range<T> where T : IComparable<T>
{
    public T Min;
    public T Max;

    public Range(T min, T max)
    {
        Min = min;
        Max = max;
    }

    public bool Contains(T value) => Min.CompareTo(value) <= 0 && value.CompareTo(Max) <= 0;
}
