/// <summary>
/// The values of ERailCycling that InvasionOfMutantDucks_IO_AgentAI.cs name.
/// </summary>
public enum ERailCycling
{
    Wrap
}
