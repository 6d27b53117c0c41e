public partial class PathingObject
{
    /// <summary>The point of its path the object is at.</summary>
    public int GetPositionIndex() => pointsIndex;
}
