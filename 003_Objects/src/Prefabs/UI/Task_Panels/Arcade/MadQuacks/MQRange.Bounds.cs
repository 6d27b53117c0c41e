using System;

namespace Prefabs.UI.Task_Panels.Arcade.MadQuacks;

public partial struct MQRange
{
    public int Min => min;

    public int Max => max;

    /// <summary>How far the range reaches from zero on either side (the larger of |min| and |max|).</summary>
    public int Bound => Math.Max(Math.Abs(min), Math.Abs(max));
}
