/// <summary>Whether the North reactor panel's button is held by this player.</summary>
public static class FixStabilizeReactorNorth_IO
{
    public static bool ThisButtonIsPushed;
}

/// <summary>Whether the South reactor panel's button is held by this player.</summary>
public static class FixStabilizeReactorSouth_IO
{
    public static bool ThisButtonIsPushed;
}
