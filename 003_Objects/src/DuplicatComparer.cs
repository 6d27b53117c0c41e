using System;
using System.Collections.Generic;

/// <summary>Orders values by their own order, a higher one first; equal values never compare as equal, so duplicates keep their places in a priority queue.</summary>
public class DuplicatComparer<T> : IComparer<T> where T : IComparable<T>
{
    public int Compare(T x, T y)
    {
        int result = y.CompareTo(x);
        return result == 0 ? 1 : result;
    }
}
