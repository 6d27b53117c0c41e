/// <summary>The bird watcher's visor change of this frame, if any.</summary>
public enum JustChangedVisorType
{
    NO_CHANGE,
    TO_DUAL,
    TO_THERMAL,
    TO_TRIPLE
}
