public partial class GamepadCursor
{
    /// <summary>Whether warping the cursor raises the pointer's events (enter, exit) at its new place.</summary>
    public bool fireWarpEvents;
}
