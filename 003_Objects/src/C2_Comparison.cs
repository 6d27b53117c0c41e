/// <summary>The document comparison task's values.</summary>
public static class C2_Comparison
{
    /// <summary>The colours a document's symbol can have; NONE is no symbol.</summary>
    public enum SymbolicationColor
    {
        NONE,
        WHITE,
        BLACK,
        RED,
        BLUE,
        GREEN,
        YELLOW,
        PURPLE
    }
}
