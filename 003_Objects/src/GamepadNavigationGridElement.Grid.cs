/// <summary>How an element of a grid behaves when the grid is reset: kept, or dropped.</summary>
public enum GamepadNavigationType
{
    Default,
    KeepOnReset
}

public partial class GamepadNavigationGridElement
{
    /// <summary>The selectors the element moves through.</summary>
    public GamepadSelector[] selectors = new GamepadSelector[0];

    /// <summary>The directions the gamepad may leave the element in.</summary>
    public bool selectOnUp = true;
    public bool selectOnDown = true;
    public bool selectOnRight = true;
    public bool selectOnLeft = true;

    public GamepadNavigationType type;

    public GamepadNavigationGridElement()
    {
    }

    /// <summary>An element at the grid position, moving through the selectors.</summary>
    public GamepadNavigationGridElement(float x, float y, GamepadSelector[] selectors)
    {
        this.x = x;
        this.y = y;
        this.selectors = selectors;
    }
}
