/// <summary>
/// The values of EPlayerTeam that AIControllerDummy.cs, InvasionOfMutantDucks_IO_Level.cs name.
/// </summary>
public enum EPlayerTeam
{
    GOOSE,
    P1,
    P2
}
