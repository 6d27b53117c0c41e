using System;
using UnityEngine;

/// <summary>
/// A serializable range that can hand out random values. All subclasses share one System.Random.
/// </summary>
public abstract class MinMaxRange<T>
{
    public abstract T Value { get; }
    protected static System.Random random = new System.Random();

    public abstract bool IsInRange(T value);
}

[Serializable]
public partial class MinMaxRange : MinMaxRange<float>
{
    [SerializeField]
    private float rangeStart, rangeEnd, rangeMiddle;

    public float RangeStart => rangeStart;
    public float RangeEnd => rangeEnd;
    public float RangeMiddle => rangeMiddle;
    public float min => rangeStart;
    public float max => rangeEnd;
    /// <summary>The range's start and end as a vector's x and y.</summary>
    public float x => rangeStart;
    public float y => rangeEnd;
    /// <summary>The range's start and end as one vector (x start, y end).</summary>
    public Vector2 Range => new Vector2(rangeStart, rangeEnd);
    /// <summary>A value drawn from the range, as Value draws it.</summary>
    public float GetRandomValue() => Value;

    /// <summary>The value at t (0 start, 1 end) along the range.</summary>
    public float Lerp(float t) => Mathf.Lerp(rangeStart, rangeEnd, t);

    public MinMaxRange(float _min, float _max)
    {
        rangeStart = _min;
        rangeEnd = _max;
        // Midpoint example: 2 and 5 give 3.5.
        rangeMiddle = (_min + _max) / 2f;
    }

    public override float Value
    {
        get
        {
            // Taking the square root of a uniform draw pushes results toward rangeEnd. For 0..10,
            // a value above 5 needs a draw above 0.25, which happens three times in four.
            var randomRange = Mathf.Sqrt((float)random.NextDouble());
            return Mathf.Lerp(rangeStart, rangeEnd, randomRange);
        }
    }

    public override bool IsInRange(float value)
    {
        return value >= rangeStart && value <= rangeEnd;
    }
}

[Serializable]
public partial class MinMaxRangeInt : MinMaxRange<int>
{
    [SerializeField]
    private int rangeStart, rangeEnd;
    /// <summary>
    /// Stored as a float so that an odd span keeps its half. For example, 1..2 gives 1.5.
    /// </summary>
    [SerializeField]
    private float rangeMiddle;
    public int RangeStart => rangeStart;
    public int RangeEnd => rangeEnd;
    public float RangeMiddle => rangeMiddle;
    /// <summary>A value drawn from the range, as Value draws it.</summary>
    public int GetRandomValue() => Value;

    public MinMaxRangeInt(int _min, int _max)
    {
        rangeStart = _min;
        rangeEnd = _max;
        rangeMiddle = (_min + _max) / 2f;
    }

    /// <summary>
    /// Lerping to rangeEnd + 1 and flooring makes both ends reachable. For 1..3, draws spread over
    /// [1,4) and floor to 1, 2 or 3, each with about a third of the chance.
    /// </summary>
    public override int Value => Mathf.FloorToInt(Mathf.Lerp(rangeStart, rangeEnd + 1f, (float)random.NextDouble()));

    public override bool IsInRange(int value)
    {
        return (value >= rangeStart) && (value <= rangeEnd);
    }
}
