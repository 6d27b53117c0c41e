using System;

/// <summary>Looking up an array by index.</summary>
public static class ArrayIndexExtensions
{
    /// <summary>Whether the index is within the array and holds something (a destroyed engine object counts as nothing).</summary>
    public static bool isValid<T>(this T[] array, int index)
    {
        if (array == null || index < 0 || index >= array.Length) return false;
        object element = array[index];
        return element is UnityEngine.Object unityObject ? unityObject != null : element != null;
    }

    /// <summary>
    /// The index, from startIndex on, of the position whose x is closest to x, the gap measured by distance (given
    /// the difference); -1 when there is none.
    /// </summary>
    public static int ClosestIndex(this UnityEngine.Vector3[] positions, float x, Func<float, float> distance, int startIndex)
    {
        int best = -1;
        float bestGap = float.MaxValue;
        for (int i = Math.Max(startIndex, 0); positions != null && i < positions.Length; i++)
        {
            float gap = distance(positions[i].x - x);
            if (gap < bestGap)
            {
                bestGap = gap;
                best = i;
            }
        }
        return best;
    }
}
