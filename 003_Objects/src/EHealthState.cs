/// <summary>
/// The values of EHealthState that SandboxManager.cs, TastesLikeChickenEvents.cs name.
/// </summary>
public enum EHealthState
{
    Dead,
    Downed,
    Healthy,
    Injured
}
