/// <summary>The range's ends under the names the older panels read them by.</summary>
public partial class MinMaxRange
{
    /// <summary>The range's start.</summary>
    public float minValue => RangeStart;

    /// <summary>The range's end.</summary>
    public float maxValue => RangeEnd;

    /// <summary>The range's start, as the x of a vector.</summary>
    public float XAsFloat => RangeStart;

    /// <summary>The range's end, as the y of a vector.</summary>
    public float YAsFloat => RangeEnd;
}

/// <summary>The int range's ends as the order panels read them.</summary>
public partial class MinMaxRangeInt
{
    public int Min => RangeStart;

    public int Max => RangeEnd;
}
