using System;

/// <summary>The menu's travel: going on to the room joined, then running what comes after.</summary>
public static class SpecialButton
{
    public static bool Travelling { get; private set; }

    public static void Travel(Action arrived)
    {
        Travelling = true;
        arrived?.Invoke();
        Travelling = false;
    }
}
