namespace Managers.GameManagers
{
    /// <summary>The actions the local player may take in the world (the tutorial allows them one at a time).</summary>
    public enum WorldAction
    {
        USETASK,
        OPENPANEL,
        OPENCHAT,
        VENT
    }
}
