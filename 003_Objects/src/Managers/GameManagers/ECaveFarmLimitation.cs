namespace Managers.GameManagers
{
    /// <summary>Where only the monsters may go on: nowhere yet, or the last town.</summary>
    public enum ECaveFarmLimitation
    {
        None,
        LastTown
    }
}
