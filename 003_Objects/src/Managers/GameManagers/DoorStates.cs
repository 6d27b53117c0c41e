namespace Managers.GameManagers
{
    /// <summary>The states of a ship door.</summary>
    public enum DoorStates
    {
        Open,
        Closed
    }
}
